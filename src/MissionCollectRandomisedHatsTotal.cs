/*
 * A cumulative variant of the costume-specific hat mission. The costume is picked at random when
 * no save file exists. Each matching "MissionCollectSpecificHats" event adds one, reports
 * "progress/target", saves and refreshes the description. Hats of other costumes are skipped
 * before anything changes, and reaching the target completes the mission and unsubscribes.
 */
using UnityEngine;

public class MissionCollectRandomisedHatsTotal : Mission
{
    public int[] totalHatsRandom;
    public int totalHats;

    public Costume.ID specificCostumeID { get; set; }

    void Start()
	{
        UpdateDescription();
	}

    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalHatsRandom.Length; ++i)
        {
            if (totalHatsRandom[i] == successAmount)
                return i;
        }
        return 0;
    }

    protected override void UpdateSuccessAmount()
    {
        if (totalHatsRandom.Length > 0)
            totalHats = totalHatsRandom[Random.Range(0, totalHatsRandom.Length)];

        successAmount = totalHats;
    }

    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionCollectRandomisedHatsTotal>(savedFileName, this);
        } else {
            fileVersion = 1;
            // Picked only here, before the first save; later loads take the load branch and do not
            // draw again.
            specificCostumeID = CostumeManager.GetRandomCostumeIDForMission();
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription()
    {
        // Placeholders: {0} is the target, {1} the costume name and {2} the remaining count
        // clamped to 0..target, e.g. a target of 8 with progress 3 gives 5.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, CostumeManager.GetCostumeName(specificCostumeID), Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening()
    {
        EventManager.StartListeningEventForHat("MissionCollectSpecificHats", AddAmount);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectRandomisedHatsTotal>(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListeningEventForHat("MissionCollectSpecificHats", AddAmount);
    }

    void AddAmount(Costume.ID costumeIDInput)
    {
        // Returning before any change keeps other costumes out of the count and avoids a save for
        // them.
        if (specificCostumeID != costumeIDInput)
            return;

        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Every matching hat is saved at once, so the total carries across runs.
        SaveMissionProgress();
        UpdateDescription();

        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            StopListening();
        }
    }
}
