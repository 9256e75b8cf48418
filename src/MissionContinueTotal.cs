/*
 * A cumulative mission counting "ContinueTotal" events, one per event, toward a target drawn from
 * numberOfContinueRandom. Each event reports "progress/target" to the mission manager, saves, and
 * refreshes the description with the remaining count. Reaching the target completes the mission
 * and stops listening.
 */
using UnityEngine;

public class MissionContinueTotal : Mission {

    public int[] numberOfContinueRandom;
    public int numberOfContinue;

    void Start() {
        UpdateDescription();
    }

    /// <summary>
    /// First index equal to the target, e.g. {1, 3, 5} with a target of 5 gives 2; 0 when nothing
    /// matches.
    /// </summary>
    protected override int GetIndexOfRandomTotal() {
        for (int i = 0; i < numberOfContinueRandom.Length; ++i) {
            if (numberOfContinueRandom[i] == successAmount)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// The index lies in 0..Length-1; an empty array keeps numberOfContinue as set.
    /// </summary>
    protected override void UpdateSuccessAmount() {
        if (numberOfContinueRandom.Length > 0)
            numberOfContinue = numberOfContinueRandom[Random.Range(0, numberOfContinueRandom.Length)];

        successAmount = numberOfContinue;
    }

    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionContinueTotal>(savedFileName, this);
        } else {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription() {
        // Remaining continues are clamped to 0..target, so an overshoot shows 0 rather than a
        // negative count.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening() {
        EventManager.StartListening("ContinueTotal", AddAmount);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionContinueTotal>(this, savedFileName);
    }

    public override void StopListening() {
        EventManager.StopListening("ContinueTotal", AddAmount);
    }

    void AddAmount() {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Saved on each continue so the count persists between runs.
        SaveMissionProgress();
        UpdateDescription();

        if (progressAmount >= successAmount) {
            MissionComplete(false);
            StopListening();
        }
    }
}
