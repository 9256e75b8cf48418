/*
 * Runs a mission counting balls dropped using a bomb, one per CONSTANTS.M_DROP_BALL_USING_BOMB
 * event. Each event reports "progress/target" to the mission manager. Reaching the target
 * completes the mission, saves it with ES2 and unsubscribes. The target is drawn from
 * totalBallDropRandom, and the description shows only that target. Intermediate progress is not
 * written to disk.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionDropBallUsingBomb.cs.</para>
/// <para>Script used to set the mission drop ball using bomb.</para>
/// </summary>
public class MissionDropBallUsingBomb : Mission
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
            // A return of 0 means either a match at the first entry or no match for successAmount.
            if (totalBallDropRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalBallDropRandom.Length > 0)
        {
            // The exclusive upper bound means {3, 6} gives index 0 or 1. An empty array keeps
            // totalBallDrop.
            totalBallDrop = totalBallDropRandom[Random.Range(0, totalBallDropRandom.Length)];
        }

        successAmount = totalBallDrop;
    }

    public override void UpdateDescription()
    {
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            // The first run writes the current state, version 1.0, so the file exists for later
            // loads.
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

        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            SaveMissionProgress();
            StopListening();
        }
    }
}
