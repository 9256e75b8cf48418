/*
 * Runs the daily customer order: a random customer plus one CustomerOrderSet prefab. These are
 * saved through ES2 under a fixed key together with a file-time date stamp, while the seen-in-shop
 * flag goes to PlayerPrefsX. Nothing loads until both the first-time tutorial and the mission
 * tutorial are done. LoadProgress then rebuilds the set instance and resets if the stored date is
 * not today. Update counts timeRemaining down to the next local midnight, and at zero ResetTimer
 * picks a new customer and set, clears each order's file and refreshes the open menu. The class
 * also drives the banner toast and the per-hat progress popup tweens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using I2.Loc;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class CustomerOrderManager : MonoBehaviour
{
	#region Visual
	public CustomerOrderSet[] customerOrderSetList;
	public CustomerOrderSet currentCustomerOrderSet;

	public CharacterBallController customerInstance;

	public float timeRemaining;

	public RectTransform customerOrderCanvasRT;

	public CustomerOrderBannerController customerOrderBannerInstance;
	
	public List<CustomerOrder> customerOrderList;
	
	protected float yHidePos = 200.0f;
    protected float yShowPosToaster = -10f;
	protected float yExtraPadding = 0;

    private string localisedDescription;
    private bool isShowingBanner;
	
	public int startOfNonTutorialIndex = 6;
	
	#endregion

	#region Var
	public bool hasBeenSeenInShop { get; set; }
	public List<int> customerOrderIndex;

	public Character.ID customerID;

	// For revisions
	public float fileVersion;

	public bool isCompleted;
	public bool isRewardCollected;

	private string savedFileName;

	public int currentCustomerOrderSetIndex;
	public int numberOfCustomerOrderCompleted;

	public string currentDateStamp;
	private DateTime currentTime;
	#endregion

	#region MonoBehaviour
	private void Awake()
    {
		// A negative value keeps Update's countdown idle; it only starts once
		// UpdateInitialTimeRemaining sets a positive value, which never happens before the
		// tutorial gates below pass.
		timeRemaining = -100.0f;
		
        if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState >= Tutorial.State.Completed)
        {
			if (GameManager.instance.missionManagerInstance.IsMissionTutorialCompleted())
            {
                savedFileName = "CustomerOrderManager15";

                localisedDescription = LocalizationManager.GetTranslation("Resets in {0}");
                LoadProgress();
                UpdateInitialTimeRemaining();
            }
        }
    }

    private void UpdateInitialTimeRemaining()
    {
        // Finds the next midnight by adding a day and removing hours, minutes and seconds. At
        // 22:15:30 this gives 00:00:00 of the next day, a difference of 1:44:30, which is 6270
        // seconds.
        DateTime tomorrow = DateTime.Now;
        tomorrow = tomorrow.AddDays(1.0f);
        tomorrow = tomorrow.AddHours(tomorrow.Hour * -1);
        tomorrow = tomorrow.AddMinutes(tomorrow.Minute * -1);
        tomorrow = tomorrow.AddSeconds(tomorrow.Second * -1);

        TimeSpan difference = tomorrow - DateTime.Now;
        // Only the hour, minute and second parts are summed, and the floor of 1 keeps the value
        // positive so Update's countdown always starts.
        timeRemaining = Mathf.Max((difference.Hours * 3600) + (difference.Minutes * 60) + (difference.Seconds), 1);        
    }

    public void OnApplicationPause(bool paused)
    {
        // On resume, reloads and recomputes, so a day change while paused resets orders at once;
        // before the tutorial gates in Awake there is nothing saved to reload.
        if (!paused && savedFileName != null) {
            Debug.Log("get from on application pause");
            LoadProgress();
            UpdateInitialTimeRemaining();
        }
    }

    private void Start()
    {
        yExtraPadding = GameSingleton.IsiPhoneX ? -80 : 0;
    }
	#endregion

	#region Save/Load
	public void HasBeenSeenInShop()
	{
		if (!hasBeenSeenInShop)
		{
			hasBeenSeenInShop = true;
			SaveProgress();
		}
	}

	public void DeleteProgress()
	{
		if (ES2.Exists(savedFileName))
		{
			ES2.Delete(savedFileName);
		}
	}

	/// <summary>
	/// Compares only the calendar date of the stored stamp with today.
	/// </summary>
	private void CheckIfShouldReset()
	{
		DateTime now = DateTime.Now;

		if (now.Day != currentTime.Day || now.Month != currentTime.Month || now.Year != currentTime.Year)
		{
			// A tutorial set left uncollected still advances the counter, so the next day moves on
			// to the next tutorial set instead of repeating it.
			if (numberOfCustomerOrderCompleted < startOfNonTutorialIndex && !isRewardCollected)
			{
				numberOfCustomerOrderCompleted++;
                SaveProgress();
			}

			ResetTimer();
		}
	}
	
	private void LoadProgress()
	{
		// The seen flag lives in PlayerPrefsX rather than in the ES2 file, so it is read on both
		// branches.
		hasBeenSeenInShop = PlayerPrefsX.GetBool("COIsSeen", false);

		if (ES2.Exists(savedFileName))
		{
            ES2.Load(savedFileName, this);
			// The stamp is stored as a file-time string and parsed back here for
			// CheckIfShouldReset.
			currentTime = DateTime.FromFileTime(Convert.ToInt64(currentDateStamp));
        }
		else
		{
			// First run: the customer and set are chosen, the stamp is taken as now, and
			// everything is saved so later loads find a file.
			DecideCustomerIndex();

			DecideCustomerOrderSetIndex();

			isRewardCollected = false;

            fileVersion = 1f;

			currentTime = DateTime.Now;
			currentDateStamp = currentTime.ToFileTime().ToString();
			SaveProgress();
        }

		// On both branches the scene character is looked up again from the saved or chosen ID.
		customerInstance = CharacterManager.GetCharacterFromCharacterID(customerID);

        UpdateInitialTimeRemaining();
        // The set is built before CheckIfShouldReset, so a reset finds customerOrderList filled
        // and can delete the old orders' files.
        UpdateCostumeOrders();
        CheckIfShouldReset();
    }

    public void RewardIsCollected()
    {
        isRewardCollected = true;
		SaveProgress();
	}
    #endregion

    #region Init
    private void DecideCustomerIndex()
    {
        customerInstance = CharacterManager.GetAnyRandomCharacter();

        customerID = customerInstance.GetComponent<CharacterBallInfo>().characterID;
    }
    #endregion

    #region Set
	/// <summary>
	/// With startOfNonTutorialIndex 6, completed counts 0 to 5 choose sets 0 to 5 in order; from 6
	/// on, a random index from 6 up to, but not including, the array length is chosen.
	/// </summary>
	private void DecideCustomerOrderSetIndex()
	{
		if(numberOfCustomerOrderCompleted < startOfNonTutorialIndex)
		{
			currentCustomerOrderSetIndex = numberOfCustomerOrderCompleted;
		}
		else
		{
			currentCustomerOrderSetIndex = UnityEngine.Random.Range(startOfNonTutorialIndex,customerOrderSetList.Length);
		}
	}

    public void CollectReward()
    {
		isRewardCollected = true;
        // The raised count is sent to Unity Analytics and also decides which set comes after the
        // next reset.
        numberOfCustomerOrderCompleted++;

        string eventName = "CustomerOrder";
        var eventProperties = new Dictionary<string, object>();

        eventProperties.Add("NumberOfCompletedOrder", numberOfCustomerOrderCompleted);

        Analytics.CustomEvent(eventName, eventProperties);

        GameManager.instance.shopTowerInstance.PlayCustomerHappyAfterCollectedReward();

        SaveProgress();
    }

    /// <summary>
    /// Can only turn isCompleted from true to false, never back to true.
    /// </summary>
    private void CheckIfOrderCompleted(CustomerOrder input)
    {
        if (isCompleted)
        {
            isCompleted = input.progressAmount == input.successAmount;
        }
    }

    private void UpdateCostumeOrders()
    {
        if (currentCustomerOrderSet != null)
        {
            // The previous set instance is destroyed so only one set of orders listens at a time.
            Destroy(currentCustomerOrderSet.gameObject);
        }

        // Instantiating runs the set's Awake at once, so its order list and completion flag can be
        // read on the next lines.
        currentCustomerOrderSet = Instantiate(customerOrderSetList[currentCustomerOrderSetIndex], transform);

        customerOrderList = currentCustomerOrderSet.currentCustomerOrderList;

        isCompleted = currentCustomerOrderSet.isCompleted;
    }
	#endregion

	#region Misc
	private void SaveProgress()
    {
		// The seen flag and the ES2 file are written together on every save.
		PlayerPrefsX.SetBool("COIsSeen", hasBeenSeenInShop);
        ES2.Save(this, savedFileName);
    }
	#endregion

	#region Banner
    public bool ShouldShowBanner()
    {
        return customerInstance != null && !isRewardCollected;
    }

    /// <summary>
    /// Slides the banner in after the delay, holds it for 1.25 s, then slides it out.
    /// SetUpdate(true) runs the tweens on unscaled time, so they still play while the time scale is
    /// zero.
    /// </summary>
    public void ShowCustomerOrderBannerWithInitialDelay(float delay)
    {
        if(customerInstance == null || isRewardCollected)
        {
            return;
        }

        // Killing any running banner tween keeps an older show or hide from fighting this one.
        customerOrderCanvasRT.DOKill();

        customerOrderBannerInstance.UpdateContent();

        isShowingBanner = true;
		
        customerOrderCanvasRT
            .DOAnchorPosY(yShowPosToaster + yExtraPadding, 0.3f)
            .SetUpdate(true)
            .SetDelay(delay)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                customerOrderCanvasRT
                    .DOAnchorPosY(yHidePos, 0.3f)
                    .SetUpdate(true)
                    .SetDelay(1.25f)
                    .SetEase(Ease.InBack)
                    .OnComplete(() =>
                    {
                        isShowingBanner = false;
                    });
            });
    }

	public virtual void ShowBannerWithDelay(float delay)
	{
        if (customerInstance == null || isRewardCollected)
        {
            return;
        }

        // Unlike the method above, the banner stays in until HideBannerWithDelay is called.
        isShowingBanner = true;


        customerOrderBannerInstance.UpdateContent();

        customerOrderCanvasRT.DOKill();
        
        customerOrderCanvasRT
            .DOAnchorPosY(yShowPosToaster + yExtraPadding, 0.3f)
            .SetEase(Ease.OutBack)
            .SetDelay(delay)
            .SetUpdate(true);
	}

	public virtual void HideBannerWithDelay(float delay)
	{
        customerOrderCanvasRT.DOKill();

		customerOrderCanvasRT
			.DOAnchorPosY(yHidePos, 0.2f)
            .SetEase(Ease.InBack)
            .SetDelay(delay)
			.SetUpdate(true)
			.OnComplete(() =>
			{
				// Clearing the flag here stops Update from writing countdown text into the hidden
				// banner.
				isShowingBanner = false;
			});
	}
	#endregion

	#region Reset
	/// <summary>
	/// Removes each current order's save file, before the list is switched to a new set.
	/// </summary>
	private void DeleteCustomerOrdersProgress()
	{
		for (int i = 0; i < customerOrderList.Count; i++)
		{
			customerOrderList[i].DeleteProgress();
		}
	}

	/// <summary>
	/// Zeroes each order in the new set and saves it, so no progress carries over from an older
	/// file with the same key.
	/// </summary>
	private void ResetCustomerOrdersProgress()
    {
        for (int i = 0; i < customerOrderList.Count; i++)
        {
            customerOrderList[i].ResetProgress();
        }
    }
	#endregion

	#region Progress UI
	public CanvasGroup progressCG;
    public Image hatImage;
    public Text progressOrderText;
    public GameObject checkmarkObj;
    /// <summary>
    /// The popup fades in over 0.2 s, holds for 2 s and fades out over 0.25 s; DOKill restarts the
    /// sequence for each collected hat.
    /// </summary>
    public void UpdateCustomerOrderProgress(string progressText, bool completed, CostumeInfo costumeInfo)
    {
        progressOrderText.text = progressText;

        checkmarkObj.SetActive(completed);
        hatImage.sprite = costumeInfo.uiSpriteImage;

        progressCG.DOKill();
        progressCG
            .DOFade(1, 0.2f)
            .OnComplete(()=> {
                progressCG
                 .DOFade(0, 0.25f).SetDelay(2f);
            });
    }
    #endregion

    #region Reset Timer
    /// <summary>
    /// The order of steps matters: the old orders' files are deleted while customerOrderList still
    /// points at the old set; a new customer and set are then chosen and built, and the new orders
    /// are zeroed.
    /// </summary>
    public void ResetCustomerAndOrder()
    {
        isRewardCollected = false;
		CostumeManager.PopulateCustomIDListForCustomerOrder();
		DeleteCustomerOrdersProgress();
		DecideCustomerIndex();
		DecideCustomerOrderSetIndex();
        UpdateCostumeOrders();
		ResetCustomerOrdersProgress();

		// Clearing the seen flag lets the shop treat the new order as unseen.
		hasBeenSeenInShop = false;
		SaveProgress();
    }

    private void ResetTimer()
    {
        currentTime = DateTime.Now;
		// Only the date of the stamp is compared later, so the offset matters only near midnight.
		// A reset fired at 23:59:58 stores 00:00:08 of the next day, so a load after midnight sees
		// today's date and does not reset a second time.
		currentTime = currentTime.AddSeconds(10);
		currentDateStamp = currentTime.ToFileTime().ToString();

		ResetCustomerAndOrder();
        UpdateInitialTimeRemaining();

        // Only refreshes the order menu when it is open; otherwise it rebuilds its rows the next
        // time it is shown.
        if (GameManager.instance.canvasMenuInstance.shopMenuInstance.customerOrderMenuInstance.gameObject.activeSelf)
        {
            GameManager.instance.canvasMenuInstance.shopMenuInstance.customerOrderMenuInstance.ResetContent();
        }
    }

	private void Update()
    {
        if (timeRemaining >= 0 )
        {
            timeRemaining -= Time.deltaTime;
            
            if (isShowingBanner)
            {
                // The banner text is refreshed only while the banner is on screen.
                customerOrderBannerInstance.UpdateResetText(string.Format(localisedDescription, GameSingleton.ConvertFloatToTime(timeRemaining)));
            }

            if (timeRemaining < 0)
            {
                // Fires once per countdown, since ResetTimer starts a fresh positive
                // timeRemaining. A missed tutorial set advances as in CheckIfShouldReset.
                if (numberOfCustomerOrderCompleted < startOfNonTutorialIndex && !isRewardCollected)
                {
                    // The same tutorial-advance rule as in CheckIfShouldReset, applied when the
                    // countdown ends during play.
                    numberOfCustomerOrderCompleted++;
                }
                ResetTimer();
            }
        }
    }
    #endregion
}
