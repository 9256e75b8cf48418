/*
 * Counts bomb triggers like the per-trigger mission, listening to the same "MissionTriggerBomb"
 * event, but saves after every trigger and refreshes a description that also shows how many
 * triggers remain. Each event adds one to progress, reports progress/target, persists through ES2
 * and redraws the text. Once progress reaches the target, the mission completes, saves again and
 * stops listening.
 */
using UnityEngine;

public class MissionTriggerBombTotal : Mission
{
    public int[] totalBombTriggerRandom;

    public int totalBombTrigger;

    void Start()
    {
        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalBombTriggerRandom.Length; i++)
        {
            if (totalBombTriggerRandom[i] == successAmount)
            {
                return i;
            }
        }

        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalBombTriggerRandom.Length > 0)
        {
            totalBombTrigger = totalBombTriggerRandom[Random.Range(0, totalBombTriggerRandom.Length)];
        }

        successAmount = totalBombTrigger;
    }

    public override void UpdateDescription()
    {
        // The remaining count is clamped to 0..target, so triggers beyond the target never show a
        // negative number.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load<MissionTriggerBombTotal>(savedFileName, this);
            return;
        }

        fileVersion = 1;
        SaveMissionProgress();
    }

    void SaveMissionProgress()
    {
        ES2.Save(this, savedFileName);
    }

    public override void StartListening()
    {
        EventManager.StartListening("MissionTriggerBomb", AddAmount);
    }

    public override void StopListening()
    {
        EventManager.StopListening("MissionTriggerBomb", AddAmount);
    }

    void AddAmount()
    {
        IncreaseProgressAmount(1);

        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Saving before the completion check keeps partial progress on disk; the second save below
        // persists the state after MissionComplete has run.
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
