using UnityEngine;

// This script is to be attached to the bounce wall which would serve as an off screen damage blocker for the courses

public class InvisibleWallController : MonoBehaviour
{

	/// <summary>
	/// The collider is switched on while any camera sees the wall and off once none do.
	/// </summary>
	void OnBecameVisible() {
		Debug.Log("invisible wall visible");
		GetComponent<Collider>().enabled = true;

	}

	void OnBecameInvisible() {
		Debug.Log("invisible wall invisible");
		GetComponent<Collider>().enabled = false;
	}
}
