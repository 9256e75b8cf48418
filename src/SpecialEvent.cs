/*
 * Holds only a nested enum of special events, with NoSpecialEvent first as the default value.
 */
using UnityEngine;

public class SpecialEvent : MonoBehaviour
{
	public enum Type
	{
		NoSpecialEvent,
		WorldCup2018,
		USOpenTennis2018,
		NBA2018,
		GOLF2018,
        BOWLING2019,
        BASEBALL2019,
        Christmas2018,
		NewYear2018,
		ChineseNewYear2019,
		Easter2019
	}
}
