/*
 * Runs a glowing-hole drop mission whose progress persists between sessions. Every
 * CONSTANTS.M_DROP_BALL_GLOWING_HOLE event adds one, reports "progress/target", saves with ES2 and
 * rewrites the description. Completion then ends listening. The description shows both the target
 * and the number still needed. The target comes from totalDropRandom.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionDropBallGlowingHoleTotal.cs.</para>
/// <para>Script used to set the mission drop ball in the glowing hole.</para>
/// </summary>
public class MissionDropBallGlowingHoleTotal : Mission
{
    public int[] totalDropRandom;
    public int totalDrop;

    private void Start()
    {
        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalDropRandom.Length; i++)
        {
            if (totalDropRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalDropRandom.Length > 0)
        {
            // Picks one target uniformly from totalDropRandom. An empty array leaves totalDrop as
            // it is.
            totalDrop = totalDropRandom[Random.Range(0, totalDropRandom.Length)];
        }

        successAmount = totalDrop;
    }

    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            fileVersion = 1.0f;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription()
    {
        // The second argument is the remaining count, clamped to [0, target]. For a target of 10,
        // progress 7 gives 3, and progress 12 gives 0 rather than -2.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening()
    {
        // MissionDropBallGlowingHole uses the same event name, so one drop advances both missions
        // if both are listening.
        EventManager.StartListening(CONSTANTS.M_DROP_BALL_GLOWING_HOLE, AddAmount);
    }

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListening(CONSTANTS.M_DROP_BALL_GLOWING_HOLE, AddAmount);
    }

    void AddAmount()
    {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());
        // Saving on every drop, before the completion check, keeps partial progress when the game
        // closes mid-mission.
        SaveMissionProgress();
        UpdateDescription();
        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            StopListening();
        }
    }

}
