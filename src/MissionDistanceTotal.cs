/*
 * A cumulative distance mission. Stored progress grows by each run's GameManager.Distance when
 * "SaveRunProgress" fires. Update completes the mission early once stored progress plus the live
 * run distance reaches distanceAmount. shouldTrack gates both paths, so a run's distance is banked
 * once.
 */
using UnityEngine;

public class MissionDistanceTotal : Mission {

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

    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionDistanceTotal>(savedFileName, this);
        } else {
            fileVersion = 1;
            // This save passes through the shouldTrack guard, so it writes a file only while
            // tracking is on, and then it also adds the current run distance.
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription() {
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening() {
        EventManager.StartListening("SaveRunProgress", SaveMissionProgress);
    }

    void SaveMissionProgress() {
        if (!shouldTrack)
            return;

        shouldTrack = false;

        progressAmount += GameManager.Distance;
        ES2.Save<MissionDistanceTotal>(this, savedFileName);
        UpdateDescription();
    }

    public override void StopListening() {
        EventManager.StopListening("SaveRunProgress", SaveMissionProgress);
    }

    void Update() {
        // Example: 4000 stored, a target of 5000 and a run at 1000 trigger this; the save banks
        // the 1000 and clears shouldTrack before MissionComplete runs.
        if (!isCompleted && shouldTrack && progressAmount + GameManager.Distance >= successAmount) {
            UpdateDescription();
            SaveMissionProgress();
            MissionComplete(false);
            StopListening();
        }
    }
}
