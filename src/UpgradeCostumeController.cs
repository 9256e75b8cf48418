/*
 * Drives the shop's costume detail panel. It slides the panel in and out, lists one row per
 * ability level, and shows hats sold against the quota for the next level. It also handles
 * upgrading, equipping and unequipping. UpdateContentWith must run for a costume before anything
 * else; it fills currentCostumeInfo, currentHatsSold and currentQuotaRequirement, which the button
 * state, the upgrade press and the StartUpgradeSequence coroutine all read. An upgrade charges
 * coins, calls CostumeManager, then animates the sold counter and refreshes the quota and cost.
 * During the upgrade-hats tutorial, several paths use fixed values (cost 50, quota 1, level 0) and
 * hand control to the tutorial controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using UnityEngine.Analytics;

public class UpgradeCostumeController : MonoBehaviour
{
	public ShopMenuController shopMenuInstance;
	public TutorialUpgradeHatController tutorialUpgradeHatInstance;
	public ScrollRect abilityScrollRect;
	public Text nameText;
	public Text rarityText;
	public Text requirementText;
	public Costume.ID[] specialCostumeIDList;
	public GameObject[] specialEventDescriptionList;
	public Transform contentTransform;
	/// <summary>
	/// Resting anchored Y of the panel, captured in Awake before the panel is pushed down;
	/// ShowUpgradeMenu slides back to this value.
	/// </summary>
	float originalDetailMenuPosY;
	public MyButton upgradeButton;
	public RectTransform equipButtonHolderTransform;
	public GameObject equipButton;
	public GameObject unEquipButton;
	public Text upgradeCostText;

	/// <summary>
	/// Set only by RequirementComplete; true once hats sold reach the current quota.
	/// </summary>
	public bool requirementCompleted { get; set; }

	public AbilityContentController abilityContentPrefab;

	/// <summary>
	/// One row per ability, indexed by level. Null means no rows exist, which lets DestroyContent
	/// return early.
	/// </summary>
	List<AbilityContentController> abilityContentList;
	CostumeInfo currentCostumeInfo;
	bool isEquipped;

	/// <summary>
	/// The quota and sold count are kept here so the upgrade sequence can count down from the
	/// pre-upgrade numbers.
	/// </summary>
	int currentQuotaRequirement;
	int currentHatsSold;

	private bool shouldCheckTap = false;

	public Image checkbox;
	public RectTransform checkmarkTransform;
	public Color completeColor;

	public GameObject requirementHolder;
	public GameObject requirementContentHolder;

	string hatSoldDescription;

	void Awake()
	{
		// The panel starts 1000 units below its resting spot, so the first ShowUpgradeMenu slides
		// it up into view.
		originalDetailMenuPosY = GetComponent<RectTransform> ().anchoredPosition.y;
		Vector2 temp = GetComponent<RectTransform> ().anchoredPosition;
		temp.y = originalDetailMenuPosY - 1000f;
		GetComponent<RectTransform> ().anchoredPosition = temp;

		// The format arguments passed later are, in order, the costume name, the sold count and
		// the quota.
		hatSoldDescription = LocalizationManager.GetTranslation ("{hat} sold {1}/{2}");
	}

	void Start()
	{
		if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial)
		{
			// The tutorial's upgrade step is shown only for a level-0 costume that has at least
			// one hat sold and at least the 50 coins the tutorial charges; otherwise it skips to
			// the equip step.
			if (currentCostumeInfo.costumeLevel > 0 || currentCostumeInfo.numberOfHatsSold == 0 || GameManager.Coin < 50)
			{
				tutorialUpgradeHatInstance.ShowEquipHatsTutorial ();
			}
			else
			{
				tutorialUpgradeHatInstance.ShowUpgradeTutorial ();
			}

		}

	}

	int currentUpgradeCost;

	public void ShowUpgradeButton()
	{
		// Pops the button back with an overshoot, and re-enables its animator and highlight only
		// after the scale-up ends.
		upgradeButton.transform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutBack).OnComplete (delegate 
		{
			upgradeButton.EnableAnimator();
			upgradeButton.HightlightButton();
		});
	}

	private void HideUpgradeButton()
	{
		upgradeButton.DisableAnimator ();
		// Hidden by scaling to zero rather than deactivating, so a later DOScale to one brings it
		// back.
		upgradeButton.transform.localScale = Vector3.zero;
	}

	public void ShowUpgradeMenu()
	{
		// Killing pending tweens first stops an earlier scale-up from finishing after this reset
		// to zero.
		equipButtonHolderTransform.DOKill ();
		equipButtonHolderTransform.transform.localScale = Vector3.zero;
		// Slides up after a 0.15 s delay. The equip buttons pop in only when the slide ends, and
		// stay hidden in the tutorial, which reveals them itself.
		GetComponent<RectTransform> ().DOAnchorPosY (originalDetailMenuPosY, 0.25f).SetEase (Ease.OutBack).SetDelay(0.15f).OnComplete (delegate
		{
			if (shopMenuInstance.tutorialState != Tutorial.State.UpgradeHatsTutorial)
			{
				equipButtonHolderTransform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutBack);
			}

		});
	}

	public void HideUpgradeMenu()
	{
		Vector2 temp = GetComponent<RectTransform> ().anchoredPosition;
		equipButtonHolderTransform.DOKill ();
		equipButtonHolderTransform.DOScale (Vector3.zero, 0.01f);
		// Slides 1000 units below the current Y; the ability rows are destroyed and the object
		// deactivated only after the slide completes.
		GetComponent<RectTransform> ().DOAnchorPosY (temp.y - 1000f, 0.2f).SetEase (Ease.InCubic).OnComplete (delegate
		{
			DestroyContent ();
			this.gameObject.SetActive (false);
		});
	}

	void DestroyContent()
	{
		if (abilityContentList == null)
		{
			return;
		}

		for (int i = 0; i < abilityContentList.Count; i++)
		{
			Destroy (abilityContentList [i].gameObject);
		}

		// Resetting to null marks the list as empty for DestroyContent and UpdateContentWith.
		abilityContentList = null;
	}
		
	public void OnPressUpgradeButton()
	{
		bool hasEnoughCoin = false;

		// In the tutorial the fixed 50-coin charge is made and the upgrade proceeds whatever
		// ReduceCoinBy returns; outside it, the upgrade happens only if the deduction succeeds.
		if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial)
		{
			GameManager.ReduceCoinBy (50);	
			hasEnoughCoin = true;
		}
		else
		{
			hasEnoughCoin = GameManager.ReduceCoinBy (currentCostumeInfo.GetUpgradeCost());

		}

		if (hasEnoughCoin)
		{
			SoundManager.PlayTapSFX ();
			upgradeButton.DisableAnimator ();
			upgradeButton.transform.DOScale (Vector3.zero, 0.2f);

			equipButtonHolderTransform.DOScale (Vector3.zero, 0.2f);
			// Receives the quota read before the upgrade; the analytics event below reads
			// costumeLevel after this call.
			CostumeManager.UpgradeCostume (currentCostumeInfo.costumeID, currentQuotaRequirement);
			StartCoroutine ("StartUpgradeSequence");
			var customEvent = "CostumeUpgrade";
			var eventData = new Dictionary<string, object>()
			{
				{"CostumeLevel",currentCostumeInfo.costumeLevel},
				{"CostumeID",currentCostumeInfo.costumeID},
			};
			Analytics.CustomEvent(customEvent, eventData);

		}
	}

	public void ShowEquipHolder()
	{
		equipButtonHolderTransform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutBack);
	}

	IEnumerator StartUpgradeSequence()
	{
		tutorialUpgradeHatInstance.HideOverlaysToShowUpgradeSequence ();

		// Animates the ability row whose index is the costume's current level.
		abilityContentList [currentCostumeInfo.costumeLevel].AnimateProgress ();

		shopMenuInstance.UpgradeCostume (currentCostumeInfo.costumeID);

		int tempAmount = currentHatsSold;
		// The counter tweens from the sold count down by one quota. For example, 12 sold with
		// quota 10 counts 12 down to 2 over 0.5 s times Time.timeScale.
		int finalAmount = currentHatsSold - currentQuotaRequirement;

		DOTween.To (() => tempAmount, x => tempAmount = x, finalAmount, 0.5f * Time.timeScale)
			.OnUpdate(delegate
				{
					requirementText.text = string.Format(hatSoldDescription, currentCostumeInfo.costumeName, tempAmount, currentQuotaRequirement);
				});

		// One second lets the counter finish before the upgrade button returns and its state is
		// recomputed.
		yield return new WaitForSeconds(1f);

		upgradeButton.transform.DOScale (Vector3.one, 0.2f).OnComplete (delegate 
		{
			upgradeButton.EnableAnimator();
			UpdateUpgradeButtonState ();
		});

		// Unless the costume is now maxed, the sold count, quota, text and cost are refreshed for
		// the next level. CheckIfUpgradeMaxed also hides the requirement box when maxed.
		if (!CheckIfUpgradeMaxed())
		{
			currentHatsSold = currentCostumeInfo.numberOfHatsSold;
			currentQuotaRequirement = currentCostumeInfo.GetQuotaRequirement();
			requirementText.text = string.Format(hatSoldDescription, currentCostumeInfo.costumeName, currentCostumeInfo.numberOfHatsSold, currentQuotaRequirement);
			upgradeCostText.text = currentCostumeInfo.GetUpgradeCost().ToString();
		}

		shopMenuInstance.UpdateCostumeButtonState ();

		// In the tutorial, after a further 1.5 s, the overlays return and the equip step starts;
		// otherwise the equip buttons pop back.
		if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial)
		{
			yield return new WaitForSeconds(1.5f);

			tutorialUpgradeHatInstance.ShowOverlaysAfterUpgradeSequence ();

			tutorialUpgradeHatInstance.ShowEquipHatsTutorial ();
		}
		else
		{
			equipButtonHolderTransform.DOScale (Vector3.one, 0.2f);
		}

	}

	void UpdateUpgradeButtonState()
	{

		// Fraction of the quota sold. For example, 7 of 10 gives 0.7 and disables the button,
		// while 10 of 10 gives 1 and enables it.
		float tierSoldPercentage = (float)currentHatsSold / currentQuotaRequirement;

		// In the tutorial at level 0 the button stays hidden; ShowUpgradeButton is what scales it
		// back up.
		if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial && currentCostumeInfo.costumeLevel == 0)
		{
			HideUpgradeButton ();
			return;
		}

		upgradeButton.transform.localScale = Vector3.one;

		if (tierSoldPercentage < 1f)
		{
			upgradeButton.DisableButton ();
			RequirementComplete (false);

		}
		else
		{
			// With the quota met, the button is highlighted if coins cover the upgrade cost and
			// shown normal otherwise.
			if (GameManager.Coin >= currentCostumeInfo.GetUpgradeCost ())
			{
				upgradeButton.HightlightButton ();
			}
			else
			{
				upgradeButton.NormalButton ();
			}
			RequirementComplete (true);
		}
	}
		
	public void OnPressUnEquipButton()
	{
		SoundManager.PlayCancelSFX ();

		// Unequipping sets the main costume to CostumeNone, then refreshes the shop button, player
		// and tower to match.
		CostumeManager.SetMainCostume (Costume.ID.CostumeNone);
		shopMenuInstance.UpdateCostumeButton ();
		GameManager.instance.playerInstance.UpdateCostumeWithAnim (true);

		GameManager.instance.shopTowerInstance.UpdateHatDecoWithAnim (false);
		GameManager.instance.shopTowerInstance.UpdateCostume ();

		isEquipped = false;

		shopMenuInstance.AnimateCurrentlyFocussedHat ();

		UpdateEquipButton ();
	}

	public void OnPressEquipButton()
	{
		SoundManager.PlayTapSFX ();
		GameSingleton.VibrateLight ();

		CostumeManager.SetMainCostume (currentCostumeInfo.costumeID);
		shopMenuInstance.UpdateCostumeButton ();

		shopMenuInstance.AnimateCurrentlyFocussedHat ();

		GameManager.instance.playerInstance.UpdateCostumeWithAnim (true);

		GameManager.instance.shopTowerInstance.UpdateHatDecoWithAnim (false);
		GameManager.instance.shopTowerInstance.UpdateCostume ();

		isEquipped = true;
		UpdateEquipButton ();

		// In the tutorial the equip press is reported to the tutorial and the equip holder is
		// hidden at once.
		if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial)
		{
			tutorialUpgradeHatInstance.PressedEquipButton ();

			equipButtonHolderTransform.DOScale (Vector3.zero, 0.01f);
		}
	}

	public void OnPressBackButton()
	{
		SoundManager.PlayCancelSFX ();
		shopMenuInstance.HideCostumeUpgradePanel ();

		// Leaving the panel during the tutorial also marks the upgrading-hats tutorial as
		// completed.
		if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial)
		{
			tutorialUpgradeHatInstance.PressedBackButton();
			shopMenuInstance.ShowPressBackTutorial();
			shopMenuInstance.OnPressShopMenuUp ();

			GameManager.instance.firstTimeFlowManagerInstance.CompletedUpgradingHatsTutorial ();
		}
	}

	private void UpdateEquipButton()
	{
		// During the tutorial the equip button always shows and unequip stays hidden, whatever
		// isEquipped says.
		if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial)
		{
			equipButton.SetActive (true);
			unEquipButton.SetActive (false);
			return;

		}

		equipButton.SetActive (!isEquipped);
		unEquipButton.SetActive (isEquipped);
	}

	public void MaxedUpgrade()
	{
		
	}

	public void OnPressLeftButton()
	{
		SoundManager.PlayTapSFX ();
		shopMenuInstance.ShowPreviousCostume ();
	}

	public void OnPressRightButton()
	{
		SoundManager.PlayTapSFX ();
		shopMenuInstance.ShowNextCostume ();
	}

	public void UpdateContentWith(CostumeInfo costumeInfoInput)
	{
		if (abilityContentList != null)
		{
			DestroyContent ();
		}

		for (int i = 0; i < specialEventDescriptionList.Length; i++) {
			specialEventDescriptionList [i].SetActive (false);	
		}
			
		// Info is fetched fresh from CostumeManager by ID; the passed object is used only for its
		// ID and tier.
		currentCostumeInfo = CostumeManager.GetCostumeInfo (costumeInfoInput.costumeID);
		
		// Viewing a costume for the first time clears its new flag and refreshes its shop button.
		if (currentCostumeInfo.isNew) {
			Debug.Log (" is new ");
			CostumeManager.NoMoreNew (currentCostumeInfo.costumeID);
			shopMenuInstance.UpdateCostumeButton ();		
		}


		nameText.text = currentCostumeInfo.costumeName;

		rarityText.text = currentCostumeInfo.rarityDescription;
		rarityText.color = currentCostumeInfo.rarityColor;

		// Special costumes show only the event description whose index in specialCostumeIDList
		// matches this ID; the two arrays are paired by index. They get no requirement box,
		// ability rows or upgrade data.
		if (costumeInfoInput.tierType == Tier.Type.SPECIAL)
		{
			for (int i = 0; i < specialEventDescriptionList.Length; i++) {
				specialEventDescriptionList [i].SetActive (costumeInfoInput.costumeID == specialCostumeIDList[i]);	
			}

			requirementHolder.SetActive (false);

		}

		isEquipped = CostumeManager.GetMainCostumeID () == currentCostumeInfo.costumeID;
		UpdateEquipButton ();

		if (costumeInfoInput.tierType != Tier.Type.SPECIAL)
		{
			currentHatsSold = currentCostumeInfo.numberOfHatsSold;
			currentQuotaRequirement = currentCostumeInfo.GetQuotaRequirement ();
			upgradeCostText.text = currentCostumeInfo.GetUpgradeCost ().ToString ();

			 // The tutorial forces quota 1 and a cost text of 50, and saves the costume back to
			 // level 0.
			 if (shopMenuInstance.tutorialState == Tutorial.State.UpgradeHatsTutorial)
			{
				currentQuotaRequirement = 1;
				upgradeCostText.text = "50";
				currentCostumeInfo.costumeLevel = 0;
				currentCostumeInfo.SaveProgress ();
			}

			requirementText.text = string.Format(hatSoldDescription, currentCostumeInfo.costumeName, currentHatsSold, currentQuotaRequirement);

			UpdateUpgradeButtonState();

			abilityContentList = new List<AbilityContentController> ();

			Ability[] abilityList = currentCostumeInfo.abilityList;
			for (int i = 0; i < abilityList.Length; i++)
			{
				AbilityContentController instance = Instantiate<AbilityContentController> (abilityContentPrefab, contentTransform);

				// Ability18 and Ability20 rows also show coins: the costume's selling price times
				// the ability's percentage, rounded up. For example, 45 × 0.1 = 4.5 becomes 5.
				if (abilityList[i].abilityID == Ability.ID.Ability18 || abilityList[i].abilityID == Ability.ID.Ability20)
				{
					int sellingPrice = Mathf.CeilToInt (currentCostumeInfo.sellingPrice * abilityList [i].GetComponent<AbilitySellingPrice> ().sellingPricePercentage);
					instance.UpdateInfoWithCoin (string.Format (currentCostumeInfo.levelDescription, i + 1), abilityList [i].GetAbilityDescription (), i <= currentCostumeInfo.costumeLevel, sellingPrice);

				}
				else
				{
					// Rows at or below the current level are shown as unlocked.
					instance.UpdateInfoWith (string.Format (currentCostumeInfo.levelDescription, i + 1), abilityList [i].GetAbilityDescription (), i <= currentCostumeInfo.costumeLevel);
				}

				abilityContentList.Add (instance);
			}

			// Maps the level to a normalized scroll position, where 1 is the top. With 5
			// abilities, level 0 gives 1, level 2 gives 0.5 and level 4 gives 0.
			float stupidUnityScrollbarValue = 1 - (((float)currentCostumeInfo.costumeLevel) / (abilityList.Length - 1));

			abilityScrollRect.verticalNormalizedPosition = stupidUnityScrollbarValue;

			CheckIfUpgradeMaxed ();
		}
	}

	bool CheckIfUpgradeMaxed()
	{
		// Maxed when the level equals the last ability index; special-tier costumes always count
		// as maxed.
		bool isMaxed = currentCostumeInfo.abilityList.Length - 1 == currentCostumeInfo.costumeLevel;

		if (currentCostumeInfo.tierType == Tier.Type.SPECIAL)
		{
			isMaxed = true;
		}

		requirementHolder.SetActive (!isMaxed);
		return isMaxed;
	}

	void RequirementComplete(bool isCompleted)
	{
		// The completed state tints the checkbox and text with completeColor and shows the
		// checkmark; otherwise both are white and the checkmark is scaled to zero.
		requirementCompleted = isCompleted;

		if (isCompleted)
		{
			checkbox.color = completeColor;
			requirementText.color = completeColor;
			checkmarkTransform.localScale = Vector3.one;
		}
		else
		{
			checkbox.color = Color.white;
			requirementText.color = Color.white;
			checkmarkTransform.localScale = Vector3.zero;
		}
	}
}
