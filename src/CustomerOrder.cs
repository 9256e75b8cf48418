/*
 * Tracks one hat-collection goal inside an order set, saved through ES2 under a key taken from the
 * GameObject name. Awake copies amountToCollect into successAmount, picks a random costume for the
 * tier and only then loads the saved file, or writes a new one if none exists. While listening,
 * each "MissionCollectSpecificHats" event for the matching costume adds one, saves, and sends
 * "progress/target" to the manager's progress popup. Once the target is reached, it stops
 * listening.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CustomerOrder : MonoBehaviour
{
    #region Var
    public Tier.Type costumeTierToCollect;

    public Costume.ID costumeID;

    public int progressAmount;
    private CostumeInfo currentCostumeInfo;
	#endregion

	#region Get/Set Var
	public int successAmount { get; set; }

    public int amountToCollect;

    public float fileVersion { get; set; }

    protected string savedFileName;

    // Gem to give out on Completion
    public int gemToReward;
	#endregion

	#region"MonoBehaviour"
	private void Awake()
    {
        savedFileName = gameObject.name;

        // successAmount is the target that IncreaseProgressAmount clamps to and that the banner,
        // menu and set compare progress against.
        successAmount = amountToCollect;

        GetUnlockedRandomCostumeID();

        LoadProgress();
    }

    private void Start()
    {
        // Resolved in Start from the costumeID settled in Awake; IncreaseProgressAmount hands it
        // to the popup for the hat sprite.
        currentCostumeInfo = CostumeManager.GetCostumeInfo(costumeID);
    }
	#endregion

	#region Init
	// Get random Costume to Collect
	private void GetUnlockedRandomCostumeID()
    {
        // A Costume.ID.CostumeNone result makes CustomerOrderSet drop this order and delete its file.
        costumeID = CostumeManager.GetRandomCostumeForTier(costumeTierToCollect);
    }
	
	// Reset the Progress => 0
    public void ResetProgress()
    {
        progressAmount = 0;
        // Saving straight away makes the zero persist, so a later load of this key does not bring
        // back old progress.
        SaveMissionProgress();
    }
	#endregion

	#region Save/Load
	public void DeleteProgress()
	{
		if (ES2.Exists(savedFileName))
		{
			ES2.Delete(savedFileName);
		}
	}

	// Load if Previously Saved, Else Save
	private void LoadProgress()
    {
        // On the first run there is no file, so the version is set to 1 and the current state is
        // written; later loads then take the Exists branch.
        if (ES2.Exists(savedFileName))
        {
            ES2.Load(savedFileName, this);
        }
        else
        {
            fileVersion = 1;
            SaveMissionProgress();
        }
    }
	#endregion

	#region Connection to Write Event
    // Start Listening to MissionEvent
    public void StartListening()
    {
        EventManager.StartListeningEventForHat("MissionCollectSpecificHats",AddAmount);
    }
	
	// Stop Listening to MissionEvent
    public void StopListening()
    {
        EventManager.StopListeningEventForHat("MissionCollectSpecificHats", AddAmount);
    }
	#endregion
	
	#region Action
	// Add ProgressAmount for Write Event(Collect a hat)
    protected void IncreaseProgressAmount(int extra)
    {
        // Clamped to the target, e.g. progress 2, target 3, extra 5 gives 3; the completed flag
        // passed below is true exactly when the two are equal.
        progressAmount = Mathf.Min(progressAmount + extra, successAmount);

        GameManager.instance.customerOrderManagerInstance.UpdateCustomerOrderProgress(
            string.Format("{0}/{1}", 
            progressAmount, 
            successAmount),
            progressAmount == successAmount,
            currentCostumeInfo);
    }

	// Add logic for Write Event(Collect specific amt)
    private void AddAmount(Costume.ID costumeIDInput)
    {
        // Hats of any other costume are ignored and neither counted nor saved.
        if (costumeID != costumeIDInput) return;
        IncreaseProgressAmount(1);
        SaveMissionProgress();

        // Unsubscribing at the target stops further matching hats from saving again or re-showing
        // the popup.
        if (progressAmount >= successAmount) StopListening();
    }
	#endregion

	#region Misc
	private void SaveMissionProgress()
	{
		ES2.Save(this, savedFileName);
	}
	#endregion
}
