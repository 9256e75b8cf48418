/*
 * A coin mission whose target is drawn from totalCoinRandom and whose progress grows by the coin
 * amounts carried on the "MissionCollectCoin" score event. StartListening hooks CheckCoin to that
 * event. Each call adds the amount and pushes a "progress/target" string to the mission manager.
 * Once the target is reached it clamps progress, completes the mission, saves and unsubscribes, so
 * progress is written to disk only at completion.
 */
using UnityEngine;

public class MissionCollectCoin : Mission {

    public int[] totalCoinRandom;
    public int totalCoin;

    void Start() {
        UpdateDescription();
    }

    /// <summary>
    /// Returns the index of the first entry equal to the current target, e.g. {50, 100, 200} with a
    /// target of 100 gives 1; no match or an empty array gives 0.
    /// </summary>
    protected override int GetIndexOfRandomTotal() {
        for (int i = 0; i < totalCoinRandom.Length; ++i) {
            if (totalCoinRandom[i] == successAmount)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the pick lies in 0..Length-1; with an
    /// empty array the inspector value of totalCoin becomes the target.
    /// </summary>
    protected override void UpdateSuccessAmount() {
        if (totalCoinRandom.Length > 0)
            totalCoin = totalCoinRandom[Random.Range(0, totalCoinRandom.Length)];

        successAmount = totalCoin;
    }

    /// <summary>
    /// Loads the saved fields into this instance when the file exists; otherwise marks the data as
    /// version 1 and writes it, so a later load finds a file.
    /// </summary>
    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionCollectCoin>(savedFileName, this);
        } else {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription() {
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    public override void StartListening() {
        EventManager.StartListeningEventForScore("MissionCollectCoin", CheckCoin);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectCoin>(this, savedFileName);
    }

    public override void StopListening() {
        EventManager.StopListeningEventForScore("MissionCollectCoin", CheckCoin);
    }

    void CheckCoin(int extraCoin) {
        IncreaseProgressAmount(extraCoin);

        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Progress is clamped so an overshoot, such as 95 plus 10 against a target of 100, is
        // stored as 100.
        if (progressAmount >= successAmount) {
            progressAmount = successAmount;
            MissionComplete(false);
            SaveMissionProgress();
            StopListening();
        }
    }
}
