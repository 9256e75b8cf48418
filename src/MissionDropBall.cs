/*
 * Runs a ball-drop count mission. Each event raised under CONSTANTS.M_DROP_BALL_TOTAL adds one to
 * progress and reports "progress/target" to the mission manager. When the target is reached, the
 * mission is completed, saved with ES2 and unsubscribed. UpdateSuccessAmount draws the target from
 * totalBallDropRandom. Progress reaches disk only at completion, or when no save file exists yet.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionDropBall.cs.</para>
/// <para>Script used to set the mission drop ball.</para>
/// </summary>
public class MissionDropBall : Mission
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
            // A return of 0 means either that the first entry matches successAmount or that no
            // entry matches it.
            if (totalBallDropRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalBallDropRandom.Length > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so {5, 10, 20} yields index
            // 0, 1 or 2. An empty array keeps the inspector value of totalBallDrop.
            totalBallDrop = totalBallDropRandom[Random.Range(0, totalBallDropRandom.Length)];
        }

        successAmount = totalBallDrop;
    }

    public override void UpdateDescription()
    {
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StartListening()
    {
        EventManager.StartListening(CONSTANTS.M_DROP_BALL_TOTAL, AddAmount);
    }

    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            // With no save file yet, the current state is written once, tagged version 1.0, so
            // later loads find it.
            fileVersion = 1.0f;
            SaveMissionProgress();
        }
    }

    public override void StopListening()
    {
        EventManager.StopListening(CONSTANTS.M_DROP_BALL_TOTAL, AddAmount);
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
