/*
 * Declares the four rarity tiers as an enum nested in a component.
 */
using UnityEngine;

public class Tier : MonoBehaviour {

	public enum Type
	{
		COMMON, 
		RARE,
		EPIC,
		SPECIAL
	}
}
