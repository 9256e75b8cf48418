/*
 * Runs a bomb ball-drop mission whose progress persists between sessions. Each
 * CONSTANTS.M_DROP_BALL_USING_BOMB event adds one, reports "progress/target", saves and refreshes
 * the description with the remaining count. On reaching the target, the mission is completed,
 * saved again and unsubscribed. The target is picked at random from totalBallDropRandom.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionDropBallUsingBombTotal.cs.</para>
/// <para>Script used to set the mission drop ball using bomb total.</para>
/// </summary>
public class MissionDropBallUsingBombTotal : Mission
{
    public int[] totalBallDropRandom;
    public int totalBallDrop;

    private void Start()
    {
        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalBallDropRandom.Length; i++)
        {
            if (totalBallDropRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalBallDropRandom.Length > 0)
        {
            // Picks a target uniformly from the array. An empty array leaves totalBallDrop as set
            // in the inspector.
            totalBallDrop = totalBallDropRandom[Random.Range(0, totalBallDropRandom.Length)];
        }

        successAmount = totalBallDrop;
    }

    public override void UpdateDescription()
    {
        // The second argument is the remaining count, clamped to [0, target]. A target of 8 with
        // progress 9 gives 0.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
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

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StartListening()
    {
        // MissionDropBallUsingBomb listens to the same event name, so one bomb drop advances both.
        EventManager.StartListening(CONSTANTS.M_DROP_BALL_USING_BOMB, AddAmount);
    }

    public override void StopListening()
    {
        EventManager.StopListening(CONSTANTS.M_DROP_BALL_USING_BOMB, AddAmount);
    }

    void AddAmount()
    {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());
        SaveMissionProgress();
        UpdateDescription();
        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            // This save follows MissionComplete(false), so the file holds the state as it is once
            // completion has run.
            SaveMissionProgress();
            StopListening();
        }
    }

}
