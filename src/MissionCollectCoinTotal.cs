/*
 * A cumulative coin mission that listens to the same "MissionCollectCoin" score event as the
 * per-run coin mission and adds each reported amount to a running total. Unlike that mission, it
 * saves and refreshes the description after every event, so progress carries across runs. The
 * target comes from totalCoinRandom, and completion unsubscribes AddAmount.
 */
using UnityEngine;

public class MissionCollectCoinTotal : Mission {

    public int[] totalCoinRandom;
    public int totalCoin;

    void Start() {
        UpdateDescription();
    }


    /// <summary>
    /// Same lookup as the other missions: the first index matching the target, else 0.
    /// </summary>
    protected override int GetIndexOfRandomTotal() {
        for (int i = 0; i < totalCoinRandom.Length; ++i) {
            if (totalCoinRandom[i] == successAmount)
                return i;
        }
        return 0;
    }

    protected override void UpdateSuccessAmount() {
        if (totalCoinRandom.Length > 0)
            totalCoin = totalCoinRandom[Random.Range(0, totalCoinRandom.Length)];

        successAmount = totalCoin;
    }

    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionCollectCoinTotal>(savedFileName, this);
        } else {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription() {
        // The second argument is the amount still needed, clamped to 0..target: a target of 500
        // with progress 120 shows 380, and with progress 620 it shows 0.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening() {
        EventManager.StartListeningEventForScore("MissionCollectCoin", AddAmount);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectCoinTotal>(this, savedFileName);
    }

    public override void StopListening() {
        EventManager.StopListeningEventForScore("MissionCollectCoin", AddAmount);
    }

    void AddAmount(int extraCoin) {
        IncreaseProgressAmount(extraCoin);

        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Saving before the completion check means the final increment is already on disk when
        // MissionComplete runs.
        SaveMissionProgress();
        UpdateDescription();

        if (progressAmount >= successAmount) {
            MissionComplete(false);
            StopListening();
        }
    }
}
