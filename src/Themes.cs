/*
 * Declares the theme names Valley and Dungeon as an enum nested in a component.
 */
using UnityEngine;

public class Themes : MonoBehaviour {

	public enum Name
	{
        Valley,
        Dungeon
    }
}
