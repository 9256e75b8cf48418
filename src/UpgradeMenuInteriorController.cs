/*
 * Upgrade panel for a shop floor. UpdateShopFloor shows either the maxed state or the next level's
 * title, stars, cost and requirements, then always rebuilds the benefit rows, marking those up to
 * the floor's level. An upgrade press charges currentUpgradeCost in coins or gems and asks the
 * shop menu to upgrade the floor only if the charge succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;


public class UpgradeMenuInteriorController : UpgradeMenuController {

	public ShopMenuController shopMenuInstance;

	public ScrollRect benefitScrollRect;

	public Image[] starImageList;
	public Color[] starColorList;
	public Text nextText;

	public BenefitsContentController benefitContentPrefab;

	List<BenefitsContentController> benefitContentList;

	/// <summary>
	/// Set by UpdateTitleWith from the floor's upgrade cost; it is what OnPressUpgradeButton
	/// charges.
	/// </summary>
	int currentUpgradeCost;

	public void OnPressUpgradeButton()
	{
		SoundManager.PlayTapSFX ();
		if (costType == UpgradeList.CostType.Coin)
		{
			if (GameManager.ReduceCoinBy (currentUpgradeCost))
			{
				shopMenuInstance.UpgradeFloor ();
			}
		}
		else
		{
			if (GameManager.ReduceGemBy (currentUpgradeCost))
			{
				shopMenuInstance.UpgradeFloor ();
			}
		}
	}

	public void OnPressBackButton()
	{
		SoundManager.PlayCancelSFX ();
		shopMenuInstance.HideUpgradeDetailPanel ();
	}

	public void UpdateShopFloor(FloorController inputFloor)
	{
		currentShopFloor = inputFloor;

		// At the top level the requirement box is hidden, requirementMet is false and every star
		// is lit.
		if (currentShopFloor.floorLevel == currentShopFloor.maxStarLevel)
		{
			requirementHolder.SetActive (false);
			requirementMet = false;
			MaxedUpgrade ();
		}
		else
		{
			requirementHolder.SetActive (true);
			costType = currentShopFloor.GetUpgradeCostType ();
			// Passes floorLevel + 1 as the next level, so that many stars are lit.
			UpdateTitleWith (currentShopFloor.floorName, currentShopFloor.floorLevel + 1, currentShopFloor.GetUpgradeCost (), costType);
			SetRequirements (currentShopFloor.GetUpgradeRequirementList (), costType);

		}

		SetBenefits (currentShopFloor.GetUpgradeBenefitList (), currentShopFloor.GetBaseSellingTime ());
	}

	protected void DestroyBenefitContent()
	{
		if (benefitContentList == null)
		{
			return;
		}

		for (int i = 0; i < benefitContentList.Count; i++)
		{
			Destroy (benefitContentList [i].gameObject);
		}

		benefitContentList = null;
	}

	public void SetBenefits(Benefit[] benefitList, float floorSellingTime)
	{
		if (benefitList == null)
		{
			return;
		}

		if (benefitContentList != null)
		{
			DestroyBenefitContent ();
		}

		benefitContentList = new List<BenefitsContentController> ();

		// Benefit rows at index floorLevel or below are marked reached; for example, at level 1
		// rows 0 and 1 are marked.
		int currentLevel = currentShopFloor.floorLevel;

		for (int i = 0; i < benefitList.Length; i++)
		{
			BenefitsContentController instance = Instantiate<BenefitsContentController> (benefitContentPrefab, benefitContentTransform);
			instance.UpdateContentWith (i + 1, benefitList [i], i <= currentLevel);
			benefitContentList.Add (instance);
		}


		// Scrolls so the current level is in view; a list with one benefit stays at the top.
		float stupidUnityScrollbarValue = benefitList.Length > 1 ? 1 - (((float)currentLevel) / (benefitList.Length - 1)) : 1;

		benefitScrollRect.verticalNormalizedPosition = stupidUnityScrollbarValue;
	}

	public void MaxedUpgrade()
	{
		// The maxed state lights every star and removes the requirement rows.
		nextText.text = maxString;

		for (int i = 0; i < starImageList.Length; i++)
		{
			starImageList [i].color = starColorList [1];
			starImageList [i].GetComponent<Shadow> ().enabled = true;
		}

		DestroyRequirementContent ();
	}

	public override void UpdateTitleWith(string title, int nextLevel, int upgradeCost, UpgradeList.CostType costType)
	{
		currentUpgradeCost = upgradeCost;

		nextText.text = nextString;
		titleText.text = title;

		// Only the button for the cost's currency is active; any cost type other than Coin uses
		// the gem button.
		if (costType == UpgradeList.CostType.Coin)
		{
			upgradeButtonCoin.gameObject.SetActive (true);
			upgradeButtonGem.gameObject.SetActive (false);
			upgradeCostCoinText.text = upgradeCost.ToString ();
		}
		else
		{
			upgradeButtonCoin.gameObject.SetActive (false);
			upgradeButtonGem.gameObject.SetActive (true);
			upgradeCostGemText.text = upgradeCost.ToString ();
		}

		for (int i = 0; i < starImageList.Length; i++)
		{
			// Stars below nextLevel are lit; for example, nextLevel 3 lights stars 0 to 2 and dims
			// the rest.
			if (i < nextLevel)
			{
				starImageList [i].color = starColorList [1];
				starImageList [i].GetComponent<Shadow> ().enabled = true;
			}
			else
			{
				starImageList [i].color = starColorList [0];
				starImageList [i].GetComponent<Shadow> ().enabled = false;
			}
		}
	}
}
