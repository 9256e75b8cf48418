/*
 * Runs one shop floor: on awake it loads saved progress, counts the active shelves from the
 * benefits unlocked up to floorLevel, fills the remaining shelf slots with placeholders and sets
 * the shop state. Opening the shop stores a finish time in PlayerPrefs as file-time text.
 * UpdateShopStates uses whether that key exists to choose selling, waiting for collection, closed
 * or ready to open, then updates spotlights, shelf animations and the open sign. Upgrades raise
 * floorLevel, run that level's benefit, may swap a placeholder for a real shelf, and save.
 * SaveProgress depends on LoadProgress having set the ES2 file name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

using DG.Tweening;

using I2.Loc;

public class ShopFloorController : FloorController
{
	public Transform customerTransform;
	public string floorSavedFileName;

	public Animator openSignAnimator;

	public Benefit[] benefitList;
	public UpgradeList[] upgradeList;

	public GameObject[] upgradableItem;

	public string savedSellingFinishTimePrefix;
	/// <summary>
	/// PlayerPrefs key holding the selling finish time; it is unique per floor because the floor
	/// value is appended on awake.
	/// </summary>
	private string savedSellingFinishTime;

	public float baseSellingTime;

	public HatShelfController hatShelfEmptyPrefab;

	public GameObject confettiCostumeUpgradePrefab;

	[Header("Do not change")]
	private string savedFileName;

	public int baseNumberOfShelf=2;

    /// <summary>
    /// Placeholders in slot order; index 0 is always the slot at currentNumberOfShelf.
    /// </summary>
    private List<HatShelfController> emptyShelfList;
 
	public int awardAmount{get;set;}
	public int awardMultiplier{get;set;}
	public int incomeDoubler{get;set;}
	public int sellingAmount{get;set;}

	/// <summary>
	/// Whole seconds until the stored finish time; it goes negative once that time has passed.
	/// </summary>
	private float timeRemaining{get;set;}
	public float fullSellingTime{get;set;}

	public int totalHats{get;set;}
	public int totalHatsSold{get;set;}

	public float fileVersion{get;set;}

	#region Unity method
	/// <summary>
	/// The key is built before loading, shelves are counted after floorLevel is loaded, and
	/// placeholders are spawned after the count so they fill only the unused slots.
	/// </summary>
	protected override void ExtraMethodOnAwake()
	{
		if (customerTransform.GetComponent<MeshRenderer>()!=null) {
			customerTransform.GetComponent<MeshRenderer>().enabled=false;
		}

		savedSellingFinishTime=savedSellingFinishTimePrefix+this.shopFloor;

		// The top star level equals the number of upgrade entries.
		maxStarLevel=upgradeList.Length;

		LoadProgress();

		UpdateNumberOfShelf();

		GenerateHatsOnFloor();

		SpawnEmptyTable();

		UpdateShopStates();
		UpdateUpgradableItems();

		floorName=LocalizationManager.GetTranslation(floorName);
	}
	#endregion

	/// <summary>
	/// Jumps straight to level 4 without running any benefits or adding shelves.
	/// </summary>
	public override void MaxUpgrade()
	{
		floorLevel=4;
		SaveProgress();
	}

	/// <summary>
	/// Level 4 counts as the top level. Any failed requirement clears the flag, and affordability
	/// compares the coin or gem balance with the cost for the current level.
	/// </summary>
	public override void UpdateUpradeRequirementMet()
	{		
		if (floorLevel==4) {
			upgradeRequirementsMet=false;
			return;
		}
		else {
			upgradeRequirementsMet=true;

			Requirement[] requirementList=GetUpgradeRequirementList();
			for (int i =0; i<requirementList.Length; i++) {
				if (!requirementList[i].CheckIfRequirementCompleted()) {
					upgradeRequirementsMet=false;
				}
			}
		}

		ableToUpgrade=false;
		if (upgradeRequirementsMet) {
			if (GetUpgradeCostType()==UpgradeList.CostType.Coin) {
				if (GameManager.Coin >= GetUpgradeCost()) {
					ableToUpgrade=true;
				}
			}
			else {
				if (GameManager.Gem >= GetUpgradeCost()) {
					ableToUpgrade=true;
				}
			}
		}
	}

	#region Number of table
	/// <summary>
	/// Counts AddNewHat benefits from index 0 through floorLevel inclusive. For example, base 2
	/// with AddNewHat at indices 0 and 2 and level 2 gives 4 shelves.
	/// </summary>
	protected override void UpdateNumberOfShelf()
	{
		currentNumberOfShelf=baseNumberOfShelf;
		for (int i = 0; i < floorLevel+1; i++) {
			if (benefitList[i].benefitType==Benefit.Type.AddNewHat) {
				currentNumberOfShelf++;
			}
		}
	}

	/// <summary>
	/// One placeholder per slot beyond the active shelves; with 4 shelves and 6 transforms, slots 4
	/// and 5 get placeholders.
	/// </summary>
	private void SpawnEmptyTable()
	{
        emptyShelfList = new List<HatShelfController>();
        for (int i = this.currentNumberOfShelf; i < this.hatShelfTransform.Length; i++)
        {
            HatShelfController slot = Instantiate(this.hatShelfEmptyPrefab, this.hatShelfTransform[i]);
            emptyShelfList.Add(slot);
        }
	}

	/// <summary>
	/// Takes the lowest-slot placeholder, which is the slot ShowNewShelf fills next. Does nothing
	/// when no placeholders remain.
	/// </summary>
	private void RemoveEmptyTable()
	{
        if (emptyShelfList.Count > 0)
        {
            // The placeholder leaves the list at once, so a second call shrinks the next one.
            HatShelfController emptyShelf = emptyShelfList[0];
            emptyShelfList.RemoveAt(0);
            emptyShelf.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
                Destroy(emptyShelf.gameObject);
            });
        }
	}
	#endregion

    public override float GetBaseSellingTime()
    {
        return baseSellingTime;
    }

    public override float GetShopTimeRemaining ()
	{
		UpdateTimeRemaining();

		return timeRemaining;
	}

    /// <summary>
    /// Expects the finish-time key to hold a file-time number.
    /// </summary>
    private void UpdateTimeRemaining()
    {
		DateTime dateTimeNow=UnbiasedTime.Instance.Now();
		DateTime dateTimeFinish=DateTime.FromFileTime (Convert.ToInt64 (PlayerPrefs.GetString (savedSellingFinishTime)));
		TimeSpan duration=dateTimeFinish-dateTimeNow;

		// Fractions of a second are dropped. For example, 1 day 2 h 3 min 4 s gives
		// 86400+7200+180+4 = 93784.
		timeRemaining=duration.Days*86400+
			duration.Hours*3600+
			duration.Minutes*60+
			duration.Seconds;
    }
    #region Save & Load method

    /// <summary>
    /// The ES2 file name is set here, so this must run before any save.
    /// </summary>
    public void LoadProgress()
	{
		savedFileName=floorSavedFileName;
		incomeDoubler=1;
		if (ES2.Exists(savedFileName)) {
			ES2.Load<ShopFloorController> (savedFileName,this);

			//Fix the issue with the faulty of Total Stock calculation on the previous version
			if(fileVersion<1.1f) {
				fileVersion=1.1f;

				totalHatsSold=0;

				SaveProgress();
			}
		}
		else {
			// A new file starts at version 1.1 with a multiplier of 1 and is written at once.
			fileVersion=1.1f;
			awardMultiplier=1;
			SaveProgress();
		}

		// The doubler is decided after loading, so the purchase flag alone sets its final value.
		if (Purchaser.HasPurchasedCoinDoubler) {
			incomeDoubler=2;
		}
	}

	public void SaveProgress()
	{
		ES2.Save<ShopFloorController>(this,savedFileName);
	}
	#endregion

	public void UpdateTotalHats()
	{
		totalHats=CostumeManager.GetTotalStockForList(costumeInThisLevel);
	}

	/// <summary>
	/// Negative when more hats are held than the floor needs.
	/// </summary>
	public int GetRemainingHatsToCollect()
	{
		return hatsRequirementToOpenFloor-totalHats;
	}

	#region Change floor level

	/// <summary>
	/// Must run after floorLevel has been incremented, because it reads the benefit for the new
	/// level and spawns at the current count before raising it.
	/// </summary>
	private void ShowNewShelf()
	{
		//Check what is the next slot spawn on the upgrade
		if (this.benefitList[floorLevel].benefitType == Benefit.Type.AddNewHat) {
			//Destroy the empty table
			this.RemoveEmptyTable();

			//Spawn the new active table
			this.SpawnShelfForIndex(currentNumberOfShelf,true);

			//Update current number of table
			currentNumberOfShelf ++;
		}
	}

	#endregion

	#region Upgrade method

	/// <summary>
	/// upgradeList[i] describes the step from level i to level i+1.
	/// </summary>
	public override int GetUpgradeCost ()
	{
		return upgradeList[floorLevel].upgradeCost;
	}

	public override UpgradeList.CostType GetUpgradeCostType ()
	{
		return upgradeList[floorLevel].costType;
	}

    /// <summary>
    /// The slot grows to 1.5x, rises 1 unit and spins 720° over 1 s. Afterwards it drops back and
    /// scales to 1 with an elastic ease. Confetti spawns when that final tween starts, and the drop
    /// sound plays when it ends. The blendable tweens let the move and rotation stack.
    /// </summary>
    public override void UpgradeCostume(int index)
    {
        SoundManager.PlaySFXInArray(GameManager.instance.shopTowerInstance.upgradeCostumeSFX, transform.position);

        hatShelfList[index].hatSlotTransform.DOScale(Vector3.one * 1.5f, 1.0f).SetEase(Ease.OutExpo);
        hatShelfList[index].hatSlotTransform.DOBlendableMoveBy(new Vector3(0.0f, 1.0f, 0.0f), 0.25f);
        hatShelfList[index].hatSlotTransform.DOBlendableLocalRotateBy(new Vector3(0, 720, 0), 1.0f, RotateMode.LocalAxisAdd).OnComplete(()=>
            {
                hatShelfList[index].hatSlotTransform.DOBlendableMoveBy(new Vector3(0.0f, -1.0f, 0.0f), 0.2f);

                hatShelfList[index].hatSlotTransform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutElastic).OnStart(()=>
                    {
                        Instantiate(confettiCostumeUpgradePrefab, hatShelfList[index].transform);


                    }).OnComplete(() =>
                    {
                        SoundManager.PlaySFXInArray(GameManager.instance.shopTowerInstance.dropSFX, this.transform.position);
                    });
            });
    }
    #endregion


    public void TurnOffAllSpotlights()
	{
		// Covers only active shelves, not placeholders.
		for (int i = 0; i < currentNumberOfShelf; i++) {
			hatShelfList[i].TurnOnSpotlight(false);
		}
	}
	public void TurnOnAllSpotlights()
	{
		// Spotlights stay off while selling, and only shelves with unlocked costumes are lit.
		if (currentShopState!=Shop.ShopState.ShopIsOpenAndSelling) {
			for (int i = 0; i < currentNumberOfShelf; i++) {
				if (this.IsCostumeUnlocked(i)) {
					hatShelfList[i].TurnOnSpotlight(true);
				}
			}
		}
	}

	#region Get methods
	public override Benefit.Type GetNextUpgradeBenefitType ()
	{
		// Reads the benefit one past the current level.
		return benefitList[floorLevel+1].benefitType;
	}

	public override int GetTotalHatsSold()
	{
		return totalHatsSold;
	}

	public override int GetAwardAmount ()
	{
		return awardAmount;
	}

	public override int GetAwardMultiplier ()
	{
		return awardMultiplier;
	}

	public override int GetIncomeDoubler ()
	{
		return incomeDoubler;
	}

	public Vector3 GetCameraFocusPositionOnUpgradedItem()
	{
		return upgradableItem[this.floorLevel].GetComponent<ShopFloorUpgradableController>().cameraFocusViewTransform.position;
	}
	#endregion

	/// <summary>
	/// Called before floorLevel is incremented, so it reveals the item that UpdateUpgradableItems
	/// will later treat as index below floorLevel.
	/// </summary>
	private void ShowUpgradeItems()
	{
		upgradableItem[floorLevel].SetActive(true);
		InteriorObjectController[] interiorObjectList=upgradableItem[floorLevel].GetComponentsInChildren<InteriorObjectController>();
		for (int i = 0; i < interiorObjectList.Length; i++) {
			interiorObjectList[i].SpawnAppearParticle();
			interiorObjectList[i].transform.localScale =Vector3.zero;
			// Each object pops from zero to 1.3x over 0.5 s with a poof sound. A second tween
			// starting at 0.51 s settles it back to 1.
			interiorObjectList[i].transform.DOScale(Vector3.one * 1.3f,0.5f).SetDelay(0.01f).OnStart(()=>{
				SoundManager.PlaySFXInArray (SoundManager.instance.poofSFX,this.transform.position);
			});
            interiorObjectList[i].transform.DOScale(Vector3.one,0.25f).SetEase(Ease.OutBack).SetDelay(0.51f);


		}
	}

	private void UpdateUpgradableItems()
	{
		for (int i = 0; i < upgradableItem.Length; i++) {
			// For example, level 2 shows items 0 and 1.
			upgradableItem[i].SetActive(i<floorLevel);
		}
	}

	#region Update animation methods

	private void UpdateOpenSign()
	{
		if (openSignAnimator==null)
			return;

		if (currentShopState==Shop.ShopState.ShopIsOpenAndSelling) {
			openSignAnimator.SetBool("isOpen",true);
		}
		else {
			openSignAnimator.SetBool("isOpen",false);
		}
	}

	private void UpdateShelfAnimation()
	{
		for (int i = 0; i < currentNumberOfShelf; i++) {
			// Closed, waiting and ready states stop the animation; any other state, such as
			// selling, starts it.
			if (currentShopState==Shop.ShopState.ShopClosed || 
				currentShopState==Shop.ShopState.ShopIsWaitingForCollection ||
				currentShopState==Shop.ShopState.ShopIsReadyToOpen) {
				hatShelfList[i].StopSellingAnimation();
            }
			else {
				hatShelfList[i].StartSellingAnimation();
			}
		}
	}
	#endregion

	#region Job method

	/// <summary>
	/// The items are shown before the increment, and the benefit and shelf checks after it, so both
	/// use the new level.
	/// </summary>
	public override void UpgradeFloorWithItems(bool shouldAnimateItems)
	{
		if (shouldAnimateItems) {
			ShowUpgradeItems();
		}

		floorLevel++;
		benefitList[floorLevel].ExecuteBenefit();

		ShowNewShelf();

		SaveProgress();

		//Make some random behaviour on the available costume, since the costume recalculated
		CostumeManager.ResetAvailableCostume();
	}

	public override Benefit[] GetUpgradeBenefitList ()
	{
		return benefitList;
	}

    public override Requirement[] GetUpgradeRequirementList()
    {
		return upgradeList[floorLevel].requirementList;
    }

    #region Shop selling method (Open and Collection)
    /// <summary>
    /// Scans the benefits for levels 0 through floorLevel.
    /// </summary>
    private float GetSellingTime()
    {
        float sellingTime=baseSellingTime;
        for(int i =0;i<floorLevel+1;i++)
        {
            if(this.benefitList[i].benefitType==Benefit.Type.SellHatFaster)
            {
                // Later SellHatFaster benefits replace earlier ones rather than stacking, e.g.
                // base 60 with 0.5 gives 30.
                sellingTime=this.baseSellingTime*this.benefitList[i].GetComponent<BenefitSellHatTime>().percentageTime;
            }
        }

        return sellingTime;
    }

    /// <summary>
    /// Only the last SellHatsMoreExpensive benefit up to floorLevel counts; the result is a
    /// fraction, where 0.25 means 25% more.
    /// </summary>
    private float GetExtraSale()
    {
        float percentageMoreExpensive=0.0f;
        for(int i =0;i<floorLevel+1;i++)
        {
            if(this.benefitList[i].benefitType==Benefit.Type.SellHatsMoreExpensive)
            {
                percentageMoreExpensive = this.benefitList[i].GetComponent<BenefitSellHatMoreExpensive>().percentageMoreExpensive;
            }
        }
        return percentageMoreExpensive;
    }

    public override void StartSellingProcessFor (int amountOfCostume, int coinAwardAmount)
	{
		currentShopState=Shop.ShopState.ShopIsOpenAndSelling;
        numberOfTimesFloorOpened++;

        DateTime dateTimeNow=UnbiasedTime.Instance.Now();
		DateTime dateTimeFinish=dateTimeNow.AddSeconds (GetSellingTime());

		// For example, 100 coins with 0.25 gives 125; the value is truncated toward zero.
		awardAmount=(int)(coinAwardAmount*(1.0f+GetExtraSale()));
		awardMultiplier=1;
		sellingAmount=amountOfCostume;

		// The finish time is stored outside the ES2 file; its presence is what UpdateShopStates
		// treats as an open shop.
		PlayerPrefs.SetString(savedSellingFinishTime, dateTimeFinish.ToFileTime().ToString());

		TimeSpan duration=dateTimeFinish-dateTimeNow;

		fullSellingTime=duration.Days*86400+
			duration.Hours*3600+
			duration.Minutes*60+
			duration.Seconds;

		// Records the hat total at the moment the shop opens.
		totalHatsSold=totalHats;

		// Saving must come first because UpdateShopStates reloads the ES2 file while the key
		// exists, which would otherwise restore the old award values.
		SaveProgress();

		UpdateShopStates();
	}

	public override void MultiplyAward (int multiply)
	{
		// Saved so the multiplier is still there at collection.
		awardMultiplier=multiply;
		SaveProgress();
	}

	public override void CollectAward ()
	{		
		// Payout is award × multiplier × doubler, for example 125×2×2 = 500.
		GameManager.ExtraCoinExcludeThisGameCoin(awardAmount*awardMultiplier*incomeDoubler);

		// Without the key, UpdateShopStates takes the closed or ready path.
		PlayerPrefs.DeleteKey(savedSellingFinishTime);

		awardAmount=0;
		awardMultiplier=1;

		fullSellingTime=0;
		sellingAmount=0;

		currentShopState=Shop.ShopState.ShopClosed;
	}

	public override void SpeedUpSellingTimeBy (int seconds)
	{
		DateTime dateTimeFinish=DateTime.FromFileTime (Convert.ToInt64 (PlayerPrefs.GetString (savedSellingFinishTime)));

		// If this moves the finish time to now or earlier, the state refresh switches to waiting
		// for collection.
		dateTimeFinish=dateTimeFinish.AddSeconds(-seconds);

		PlayerPrefs.SetString(savedSellingFinishTime, dateTimeFinish.ToFileTime().ToString());

		UpdateShopStates();
	}
	#endregion
	#endregion

	public override void UpdateShopStates()
	{
		//Update Total Hats
		UpdateTotalHats();

		//Check the time remaining
		if (PlayerPrefs.HasKey(savedSellingFinishTime)) {

			// Reloads the saved award fields while a sale is pending.
			LoadProgress();

			UpdateTimeRemaining();
			//Check if the time is already passed
			if (timeRemaining>0) {
				currentShopState=Shop.ShopState.ShopIsOpenAndSelling;

				TurnOffAllSpotlights();
			}
			else {
                // A sale that just finished in this session lights the spotlights after a 1.5 s
                // delay; otherwise they come on at once.
                if (currentShopState == Shop.ShopState.ShopIsOpenAndSelling)
                {
                    this.Invoke("TurnOnAllSpotlights", 1.5f);
                }
                else
                { 
                	TurnOnAllSpotlights();
                }
				currentShopState=Shop.ShopState.ShopIsWaitingForCollection;
			}			
		}
		//The shop is closed, check if it is ready to be opened
		else {
			UpdateTotalHats();

			//Make sure it is above the requirement
			if (totalHats-hatsRequirementToOpenFloor<0) {
				currentShopState=Shop.ShopState.ShopClosed;

				TurnOnAllSpotlights();
			}
			else {
				currentShopState=Shop.ShopState.ShopIsReadyToOpen;
				//Spotlight is always on for this mode
				TurnOnAllSpotlights();
			}
		}

		//Update the animation for all hat
		UpdateShelfAnimation();

		//Update open sign
		UpdateOpenSign();
	}
}
