/*
 * Runs a score mission that accumulates points. Score events registered through
 * StartListeningEventForScore under "MissionScore" deliver an int, and that amount is added to
 * progress. Each event reports "progress/target". Reaching the target caps progress at it,
 * completes the mission, saves and unsubscribes. The target is picked from totalScoreRandom, and
 * intermediate totals are not saved.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// <para>File Name : MissionScore.cs.</para>
/// <para>Script used to set the mission score.</para>
/// </summary>
public class MissionScore : Mission
{
    public int[] totalScoreRandom;
    public int totalScore;

    private void Start()
    {
        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalScoreRandom.Length; i++)
        {
            // A return of 0 means the first entry matches or nothing matches successAmount.
            if (totalScoreRandom[i] == successAmount) return i;
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalScoreRandom.Length > 0)
        {
            // The exclusive upper bound of Random.Range makes every entry selectable. An empty
            // array keeps totalScore.
            totalScore = totalScoreRandom[Random.Range(0, totalScoreRandom.Length)];
        }

        successAmount = totalScore;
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
        EventManager.StartListeningEventForScore("MissionScore", CheckScore);
    }

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListeningEventForScore("MissionScore", CheckScore);
    }

    void CheckScore(int extraScore)
    {
        // Progress grows by the delivered amount, not by one. With a target of 500, progress 480
        // plus 50 gives 530.
        IncreaseProgressAmount(extraScore);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        if (progressAmount >= successAmount)
        {
            // Caps that 530 back to 500 before completion and saving, so the stored score equals
            // the target.
            progressAmount = successAmount;
            MissionComplete(false);
            SaveMissionProgress();
            StopListening();
        }
    }

}
