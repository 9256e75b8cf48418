/*
 * Runs a mission that counts balls dropped into the glowing hole, one per
 * CONSTANTS.M_DROP_BALL_GLOWING_HOLE event. Each drop reports "progress/target" to the mission
 * manager. On reaching the target, progress is capped at the target before the mission is
 * completed, saved and unsubscribed. The target is picked at random from totalDropRandom, and
 * intermediate counts are not saved.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionDropBallGlowingHole.cs.</para>
/// <para>Script used to set the mission drop ball in the glowing hole.</para>
/// </summary>
public class MissionDropBallGlowingHole : Mission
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
            // Finds where the current target sits in totalDropRandom. A return of 0 covers both a
            // match on the first entry and no match at all.
            if (totalDropRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalDropRandom.Length > 0)
        {
            // The upper bound is exclusive, so every entry can be chosen. An empty array keeps
            // totalDrop unchanged.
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
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    public override void StartListening()
    {
        EventManager.StartListening(CONSTANTS.M_DROP_BALL_GLOWING_HOLE, CheckDropAmount);
    }

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListening(CONSTANTS.M_DROP_BALL_GLOWING_HOLE, CheckDropAmount);
    }

    void CheckDropAmount()
    {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        if (progressAmount >= successAmount)
        {
            // Caps the count, so 11 of 10 is stored as 10 before MissionComplete and the save see
            // it.
            progressAmount = successAmount;
            MissionComplete(false);
            SaveMissionProgress();
            StopListening();
        }
    }

}
