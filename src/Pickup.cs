/*
 * Holds only the Pickup.Type enum, listing the coin and gem kinds.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {

	public enum Type {
		Coin,
		Gem,
	}

}
