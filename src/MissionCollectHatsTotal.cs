/*
 * A cumulative hat mission on the same "MissionCollectHats" event as the per-run hat mission. Each
 * event adds one, reports "progress/target", saves and refreshes the description, so the total
 * carries over runs. Reaching the target completes the mission and unsubscribes. Both the
 * translated override text and the standard text receive the target and the remaining count.
 */
using UnityEngine;

public class MissionCollectHatsTotal : Mission {

    public int[] totalHatsRandom;
    public int totalHats;

    public bool useOverrideDescription = false;
    public string overrideDescription;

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

    /// <summary>
    /// With no save file, version 1 is set and a first file is written.
    /// </summary>
    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionCollectHatsTotal>(savedFileName, this);
        } else {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription()
    {
        // Both branches pass the target as {0} and the remaining count, clamped to 0..target, as
        // {1}, e.g. a target of 10 with progress 7 gives 3; the override translation is formatted
        // with the same two values.
        if (useOverrideDescription)
            missionDescriptionText.text = string.Format(I2.Loc.LocalizationManager.GetTranslation(overrideDescription), successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
        else
            missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount, Mathf.Clamp(successAmount - progressAmount, 0, successAmount));
    }

    public override void StartListening()
    {
        EventManager.StartListening("MissionCollectHats", AddAmount);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectHatsTotal>(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListening("MissionCollectHats", AddAmount);
    }

    void AddAmount()
    {
        IncreaseProgressAmount(1);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        // Saving before the completion check keeps the last hat on disk.
        SaveMissionProgress();
        UpdateDescription();

        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            StopListening();
        }
    }
}
