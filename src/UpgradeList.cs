/*
 * Holds one upgrade's requirement list, its price, and the currency that pays it.
 */
using UnityEngine;

public class UpgradeList : MonoBehaviour
{
	public Requirement[] requirementList;

	public int upgradeCost;
	public CostType costType;

	public enum CostType
	{
		Coin = 0,
		Gem = 1,
		NoCostTypeForBasement = 2,
	}
}
