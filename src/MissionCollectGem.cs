/*
 * A gem mission that counts one per "MissionCollectGem" event, which is parameterless, unlike the
 * coin missions' score event. The target is drawn from totalGemRandom. On each gem, CheckGem
 * reports "progress/target" to the mission manager; on reaching the target it completes the
 * mission, saves and stops listening.
 */
using UnityEngine;

public class MissionCollectGem : Mission {

    public int[] totalGemRandom;
    public int totalGem;

    void Start() {
        UpdateDescription();
    }

    /// <summary>
    /// First index whose value equals the target, or 0 when none does.
    /// </summary>
    protected override int GetIndexOfRandomTotal() {
        for (int i = 0; i < totalGemRandom.Length; ++i) {
            if (totalGemRandom[i] == successAmount)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// The drawn index lies in 0..Length-1; an empty array leaves totalGem as set in the inspector.
    /// </summary>
    protected override void UpdateSuccessAmount() {
        if (totalGemRandom.Length > 0)
            totalGem = totalGemRandom[Random.Range(0, totalGemRandom.Length)];

        successAmount = totalGem;
    }

    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionCollectGem>(savedFileName, this);
        } else {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription() {
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    public override void StartListening() {
        EventManager.StartListening("MissionCollectGem", CheckGem);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectGem>(this, savedFileName);
    }

    public override void StopListening() {
        EventManager.StopListening("MissionCollectGem", CheckGem);
    }

    void CheckGem() {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Progress is saved only here, at completion, so gems counted in an unfinished run are not
        // written by this class.
        if (progressAmount >= successAmount) {
            MissionComplete(false);
            SaveMissionProgress();
            StopListening();
        }
    }
}
