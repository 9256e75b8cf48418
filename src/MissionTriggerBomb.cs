/*
 * Counts bomb triggers toward a randomly chosen target. Each "MissionTriggerBomb" event adds one
 * to progress and reports progress/target to the mission manager. Reaching the target completes
 * the mission, saves it and unsubscribes. Progress is written to disk only at completion, and the
 * description shows only the target.
 */
using UnityEngine;

public class MissionTriggerBomb : Mission
{
    public int[] totalBombTriggerRandom;

    public int totalBombTrigger;

    void Start()
    {
        UpdateDescription();
    }

    /// <summary>
    /// Returns the index of the first preset equal to the current target, or 0 if none matches.
    /// </summary>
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
            // Unity's integer Random.Range excludes its upper bound, so every index of the array
            // can be picked; an empty array leaves the inspector value of totalBombTrigger as the
            // target.
            totalBombTrigger = totalBombTriggerRandom[Random.Range(0, totalBombTriggerRandom.Length)];
        }

        successAmount = totalBombTrigger;
    }

    public override void UpdateDescription()
    {
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    public override void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load<MissionTriggerBomb>(savedFileName, this);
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

        if (progressAmount >= successAmount)
        {
            MissionComplete(false);

            SaveMissionProgress();

            StopListening();
        }
    }
}
