/*
 * Runs a ball-drop mission whose progress persists between sessions. Each
 * CONSTANTS.M_DROP_BALL_TOTAL event adds one, reports "progress/target", saves and refreshes the
 * description with the remaining count. Reaching the target completes the mission and stops
 * listening. UpdateSuccessAmount draws the target from totalBallDroppedRandom, and
 * LoadMissionProgress restores a saved instance or creates the file.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionDropBallTotal.cs.</para>
/// <para>Script used to set the mission drop ball total.</para>
/// </summary>
public class MissionDropBallTotal : Mission
{
    public int[] totalBallDroppedRandom;
    public int totalBallDropped;

    private void Start()
    {
        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalBallDroppedRandom.Length; i++)
        {
            if (totalBallDroppedRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalBallDroppedRandom.Length > 0)
        {
            // The int overload of Random.Range excludes its maximum, so any index of the array can
            // come up. An empty array keeps totalBallDropped.
            totalBallDropped = totalBallDroppedRandom[Random.Range(0, totalBallDroppedRandom.Length)];
        }

        successAmount = totalBallDropped;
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
        // Remaining is clamped between 0 and the target. A target of 20 with progress 5 shows 15
        // left.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening()
    {
        // MissionDropBall subscribes to the same event name, so each drop counts for both
        // missions.
        EventManager.StartListening(CONSTANTS.M_DROP_BALL_TOTAL, AddAmount);
    }

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListening(CONSTANTS.M_DROP_BALL_TOTAL, AddAmount);
    }

    void AddAmount()
    {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());
        // The save happens before the threshold check, so every single drop is persisted.
        SaveMissionProgress();
        UpdateDescription();
        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            StopListening();
        }
    }

}
