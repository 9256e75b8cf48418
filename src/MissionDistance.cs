/*
 * A distance mission whose fixed target, distanceAmount, is checked every frame against stored
 * progress plus the current run's GameManager.Distance. The shouldTrack flag, set in Start outside
 * the game-over state, lets the run distance be added once.
 */
using UnityEngine;

public class MissionDistance : Mission {

    private bool shouldTrack;
    public int distanceAmount;

    void Start() {
        if (GameManager.CurrentState != GameManager.GameState.GameOverState) {
            shouldTrack = true;
        }

        UpdateDescription();
    }

    protected override int GetIndexOfRandomTotal() {
        return 0;
    }

    protected override void UpdateSuccessAmount() {
        successAmount = distanceAmount;
    }

    void SaveMissionProgress() {
        if (!shouldTrack)
            return;

        // Clearing the flag first makes this one-shot per run, so the run distance is not added
        // twice.
        shouldTrack = false;

        progressAmount += GameManager.Distance;
        ES2.Save<MissionDistance>(this, savedFileName);

        UpdateDescription();
    }

    public override void UpdateDescription() {
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    void Update() {
        // Example: a target of 1000 with 0 stored and a run distance of 1000 triggers; the save
        // then clears shouldTrack, so later frames skip this block.
        if (!isCompleted && shouldTrack && progressAmount + GameManager.Distance >= successAmount) {
            UpdateDescription();
            SaveMissionProgress();
            MissionComplete(false);
            StopListening();
        }
    }
}
