/*
 * A hat mission tied to one costume. On first load with no save file it picks a costume with
 * CostumeManager.GetRandomCostumeIDForMission. AddAmount counts a "MissionCollectSpecificHats"
 * event only when the event's costume ID matches that costume. The target comes from
 * totalHatsRandom and the description names the costume. Progress is saved only once the target is
 * reached, after which the mission stops listening.
 */
using UnityEngine;

public class MissionCollectRandomisedHats : Mission
{
    public int[] totalHatsRandom;
    public int totalHats;

    /// <summary>
    /// Chosen only in the no-save branch of LoadMissionProgress; when a save file exists it is
    /// loaded instead of drawing a costume.
    /// </summary>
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
            ES2.Load<MissionCollectRandomisedHats>(savedFileName, this);
        } else {
            fileVersion = 1;
            // The costume is picked before the first save, so it is set when the mission state is
            // first written.
            specificCostumeID = CostumeManager.GetRandomCostumeIDForMission();
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription()
    {
        // {0} is the target and {1} the costume's name.
        missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, CostumeManager.GetCostumeName(specificCostumeID));
    }

    public override void StartListening()
    {
        EventManager.StartListeningEventForHat("MissionCollectSpecificHats", AddAmount);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectRandomisedHats>(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListeningEventForHat("MissionCollectSpecificHats", AddAmount);
    }

    void AddAmount(Costume.ID costumeIDInput)
    {
        // Events for any other costume are ignored and change nothing.
        if (specificCostumeID != costumeIDInput)
            return;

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
