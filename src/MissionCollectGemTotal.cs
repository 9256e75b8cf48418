/*
 * A cumulative gem mission sharing the "MissionCollectGem" event with the per-run gem mission.
 * AddAmount adds one per event, reports "progress/target", and saves and rewrites the description
 * every time, so the total survives between runs. Reaching the target completes the mission and
 * unsubscribes.
 */
using UnityEngine;

public class MissionCollectGemTotal : Mission {

    public int[] totalGemRandom;
    public int totalGem;

    void Start() {
        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal() {
        for (int i = 0; i < totalGemRandom.Length; ++i) {
            if (totalGemRandom[i] == successAmount)
                return i;
        }
        return 0;
    }

    protected override void UpdateSuccessAmount() {
        if (totalGemRandom.Length > 0)
            totalGem = totalGemRandom[Random.Range(0, totalGemRandom.Length)];

        successAmount = totalGem;
    }

    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionCollectGemTotal>(savedFileName, this);
        } else {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription() {
        // The arguments are the target and the remaining count clamped to 0..target, e.g. a target
        // of 30 with progress 12 gives 18.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening() {
        EventManager.StartListening("MissionCollectGem", AddAmount);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectGemTotal>(this, savedFileName);
    }

    public override void StopListening() {
        EventManager.StopListening("MissionCollectGem", AddAmount);
    }

    void AddAmount() {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Saving on every gem keeps the stored total current even if the run ends before the
        // target is met.
        SaveMissionProgress();
        UpdateDescription();

        if (progressAmount >= successAmount) {
            MissionComplete(false);
            StopListening();
        }
    }
}
