/*
 * Base class for upgrade detail panels. It builds one requirement row per entry and sets the look
 * of the coin or gem upgrade button from two checks: whether every requirement is complete, and
 * whether the player holds enough of that currency. Subclasses set currentShopFloor and the title
 * through UpdateTitleWith before calling SetRequirements, because the currency check reads that
 * floor's upgrade cost.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;


public abstract class UpgradeMenuController : MonoBehaviour
{
	public GameObject requirementHolder;
	public Transform requirementContentTransform;
	public RequirementContentController requirementContentPrefab;
	public Text upgradeCostCoinText;
	public Text upgradeCostGemText;
	public Text titleText;
	public MyButton upgradeButtonCoin;
	public MyButton upgradeButtonGem;
	/// <summary>
	/// True only when every requirement in the last SetRequirements call was complete.
	/// </summary>
	public bool requirementMet { get; set; }

	/// <summary>
	/// Localized in Awake for subclasses to use in their title and maxed states.
	/// </summary>
	protected string nextString;
	protected string maxString;

	protected FloorController currentShopFloor;
	protected UpgradeList.CostType costType;

	List<RequirementContentController> requirementContentList;
	public Transform benefitContentTransform;

	float originalDetailMenuPosY;

	public abstract void UpdateTitleWith(string title, int nextLevel, int upgradeCost, UpgradeList.CostType costType);

	void Awake()
	{
		nextString = LocalizationManager.GetTranslation ("NEXT:");
		maxString = LocalizationManager.GetTranslation ("MAXED");

		originalDetailMenuPosY = GetComponent<RectTransform> ().anchoredPosition.y;

	}

	public void ShowUpgradeMenu()
	{
		Debug.Log ("showing upgrade menu");
	}

	public void HideUpgradeMenuWithDelay(float delay)
	{
		this.gameObject.SetActive (false);
	}

	public bool EnoughCurrencyToUpgrade()
	{
		// Any cost type other than Coin is checked against gems, including NoCostTypeForBasement.
		if (costType == UpgradeList.CostType.Coin)
		{
			return currentShopFloor.GetUpgradeCost () <= GameManager.Coin;
		}
		else
		{
			return currentShopFloor.GetUpgradeCost () <= GameManager.Gem;
		}
	}

	public void SetRequirements(Requirement[] requirementList, UpgradeList.CostType inputCostType)
	{
		// Starts true and turns false on the first incomplete requirement; an empty list leaves it
		// true.
		requirementMet = true;
		costType = inputCostType;

		if (requirementContentList != null)
		{
			DestroyRequirementContent ();
		}

		requirementContentList = new List<RequirementContentController> ();
		for (int i = 0; i < requirementList.Length; i++)
		{
			RequirementContentController instance = Instantiate<RequirementContentController> (requirementContentPrefab, requirementContentTransform);
			instance.UpdateContentWith (requirementList [i]);

			if (!requirementList [i].CheckIfRequirementCompleted ())
			{
				requirementMet = false;
			}

			requirementContentList.Add (instance);
		}

		// The rows are rebuilt even while the panel is inactive, but the button look is only
		// updated while it is active and enabled.
		if (this.isActiveAndEnabled)
		{
			if (requirementMet)
			{
				if (EnoughCurrencyToUpgrade ())
				{
					if (costType == UpgradeList.CostType.Coin)
					{
						upgradeButtonCoin.HightlightButton ();
					}
					else
					{
						upgradeButtonGem.HightlightButton ();
					}
				}
				else
				{
					if (costType == UpgradeList.CostType.Coin)
					{
						upgradeButtonCoin.NormalButton ();
					}
					else
					{
						upgradeButtonGem.NormalButton ();
					}
				}
			}
			else
			{
				if (costType == UpgradeList.CostType.Coin)
				{
					upgradeButtonCoin.DisableButton ();
				}
				else
				{
					upgradeButtonGem.DisableButton ();
				}
			}
		}
	}

	protected void DestroyRequirementContent()
	{
		if (requirementContentList == null)
		{
			return;
		}

		for (int i = 0; i < requirementContentList.Count; i++)
		{
			Destroy (requirementContentList [i].gameObject);
		}

		// Null marks that no requirement rows exist.
		requirementContentList = null;
	}
}
