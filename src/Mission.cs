using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every mission. MissionManager puts a mission in a slot through SetUp; the subclass
/// counts its event and calls IncreaseProgressAmount and MissionComplete. The public fields are
/// what ES2 saves under savedFileName.
/// </summary>
public abstract class Mission : MonoBehaviour
{
    public enum RewardType { Coin, Gem }

    /// <summary>
    /// Translation term of the description; its {0} is the target.
    /// </summary>
    public string missionDescription;

    public RewardType rewardType;
    public int rewardAmount;

    /// <summary>
    /// Rewards that go with the subclass's list of targets, picked by GetIndexOfRandomTotal. Empty
    /// keeps rewardAmount.
    /// </summary>
    public int[] rewardAmountRandom = new int[0];

    public int successAmount;
    public int progressAmount;
    public bool isCompleted;

    // For revisions
    public float fileVersion;

    protected MissionManager missionManagerInstance;
    protected Text missionDescriptionText;

    /// <summary>
    /// Saved under the GameObject's name, so each mission in the scene needs its own name.
    /// </summary>
    protected string savedFileName { get { return gameObject.name; } }

    /// <summary>
    /// Translated on every read, so a language switch shows in the next description.
    /// </summary>
    protected string localisedMissionDescription { get { return LocalizationManager.GetTranslation(missionDescription); } }

    protected abstract int GetIndexOfRandomTotal();

    protected abstract void UpdateSuccessAmount();

    public abstract void UpdateDescription();

    public virtual void LoadMissionProgress()
    {
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            fileVersion = 1;
            ES2.Save(this, savedFileName);
        }
    }

    public virtual void StartListening() { }

    public virtual void StopListening() { }

    /// <summary>
    /// Shows the mission in a slot. A new target (and its reward) is drawn first and replaced by
    /// the saved one when a file exists; without a file the mission starts from nothing.
    /// </summary>
    public void SetUp(MissionManager manager, Text descriptionText)
    {
        missionManagerInstance = manager;
        missionDescriptionText = descriptionText;
        gameObject.SetActive(true);

        if (!ES2.Exists(savedFileName))
        {
            progressAmount = 0;
            isCompleted = false;
        }

        UpdateSuccessAmount();
        if (rewardAmountRandom.Length > 0)
            rewardAmount = rewardAmountRandom[Mathf.Min(GetIndexOfRandomTotal(), rewardAmountRandom.Length - 1)];

        LoadMissionProgress();

        // Some missions save before MissionComplete and not after, so a reached target counts as
        // completed on load.
        if (progressAmount >= successAmount)
            isCompleted = true;
    }

    /// <summary>
    /// Drops the saved progress, so the next time this mission is given it starts anew.
    /// </summary>
    public void DeleteProgress()
    {
        if (ES2.Exists(savedFileName))
            ES2.Delete(savedFileName);
    }

    /// <summary>
    /// Not clamped: a score of 530 on a 500 target reads 530/500 until the subclass caps it. The
    /// subclass then shows it through UpdateMissionProgress.
    /// </summary>
    protected void IncreaseProgressAmount(int extra)
    {
        progressAmount += extra;
    }

    /// <summary>
    /// The reward is paid after the run by MissionManager. A timed mission also stops the mission
    /// timer, so its time can no longer run out.
    /// </summary>
    protected void MissionComplete(bool isTimedMission)
    {
        isCompleted = true;

        if (isTimedMission)
            missionManagerInstance.DisableTimer();

        missionManagerInstance.MissionCompleted();
    }
}
