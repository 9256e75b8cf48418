/*
 * Runs a score-total mission. UpdateSuccessAmount picks a random target from totalScoreRandom, or
 * keeps the inspector's totalScore when that array is empty. After StartListening, each
 * "MissionScore" event adds its score to progress, reports progress/target to the mission manager,
 * saves to the ES2 file and refreshes the description. Once progress reaches the target, the
 * mission completes, saves again and stops listening.
 */
using UnityEngine;

public class MissionScoreTotal : Mission
{
    public int[] totalScoreRandom;

    public int totalScore;

    void Start()
    {
        UpdateDescription();
    }

    /// <summary>
    /// Finds which preset the current target came from by searching for the first equal entry, and
    /// returns 0 when none matches; for example, presets {500, 1000} with successAmount 1000 give
    /// 1.
    /// </summary>
    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalScoreRandom.Length; i++)
        {
            if (totalScoreRandom[i] == successAmount)
            {
                return i;
            }
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalScoreRandom.Length > 0)
        {
            totalScore = totalScoreRandom[Random.Range(0, totalScoreRandom.Length)];
        }

        successAmount = totalScore;
    }

    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load<MissionScoreTotal>(savedFileName, this);
            return;
        }

        // With no saved file yet, the data is marked as version 1 and the current state is
        // written, so later loads find a file.
        fileVersion = 1;
        SaveMissionProgress();
    }

    public override void UpdateDescription()
    {
        // The second format argument is the score still needed, clamped so it never goes negative:
        // target 1000 with progress 1200 shows 0, not -200.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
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
        IncreaseProgressAmount(extraScore);

        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        SaveMissionProgress();

        UpdateDescription();

        if (progressAmount >= successAmount)
        {
            MissionComplete(false);

            SaveMissionProgress();

            StopListening();
        }
    }
}
