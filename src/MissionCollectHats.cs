/*
 * A hat mission that counts one per "MissionCollectHats" event toward a target drawn from
 * totalHatsRandom. Its AddAmount caps progress at the target itself rather than going through
 * IncreaseProgressAmount, then reports "progress/target". At the target it completes, saves and
 * unsubscribes. The description can be replaced by a translated text looked up from
 * overrideDescription.
 */
using UnityEngine;

public class MissionCollectHats : Mission {

    public int[] totalHatsRandom;
    public int totalHats;

    /// <summary>
    /// When true, UpdateDescription shows the translation of the overrideDescription key instead of
    /// the standard text, and the target amount is not passed in.
    /// </summary>
    public bool useOverrideDescription = false;
    public string overrideDescription;

    void Start()
	{
        UpdateDescription();
	}

    /// <summary>
    /// First index equal to the target, or 0 when none matches.
    /// </summary>
    protected override int GetIndexOfRandomTotal()
    {
        for (int i = 0; i < totalHatsRandom.Length; ++i)
        {
            if (totalHatsRandom[i] == successAmount)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// The pick lies in 0..Length-1; an empty array keeps the inspector value of totalHats.
    /// </summary>
    protected override void UpdateSuccessAmount()
    {
        if (totalHatsRandom.Length > 0)
            totalHats = totalHatsRandom[Random.Range(0, totalHatsRandom.Length)];

        successAmount = totalHats;
    }

    public override void LoadMissionProgress() {
        if (ES2.Exists(savedFileName)) {
            ES2.Load<MissionCollectHats>(savedFileName, this);
        } else {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }

    public override void UpdateDescription()
    {
        if(useOverrideDescription)
            missionDescriptionText.text = string.Format(I2.Loc.LocalizationManager.GetTranslation(overrideDescription));
        else
            missionDescriptionText.text = string.Format(localisedMissionDescription, successAmount);
    }

    public override void StartListening()
    {
        EventManager.StartListening("MissionCollectHats", AddAmount);
    }

    void SaveMissionProgress() {
        ES2.Save<MissionCollectHats>(this, savedFileName);
    }

    public override void StopListening()
    {
        EventManager.StopListening("MissionCollectHats", AddAmount);
    }

    void AddAmount()
    {
        // Min keeps progress from passing the target: progress 4 against a target of 5 becomes 5,
        // and a further event leaves it at 5.
        progressAmount = Mathf.Min(progressAmount + 1, successAmount);
        missionManagerInstance.UpdateMissionProgress(progressAmount.ToString() + "/" + successAmount.ToString());

        if (progressAmount >= successAmount)
        {
            MissionComplete(false);
            SaveMissionProgress();
            StopListening();
        }
    }
}
