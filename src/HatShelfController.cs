using UnityEngine;

/// <summary>
/// One shelf of a shop floor. The floor fills in the hat fields when it puts a hat on the slot; the
/// shelf's collider, on the hat layer 17, is what a tap in the shop finds.
/// </summary>
public class HatShelfController : MonoBehaviour {

	public Transform hatSlotTransform;
	public Transform cameraFocusTransform;
	public GameObject spotlight;
	public Animator shelfAnimator;

	public bool hasCostumeOnIt;
	public int index;
	public bool shouldAnimateWhenShopOpen;

	public void TurnOnSpotlight(bool isOn) {
		spotlight.SetActive(isOn);
	}

	/// <summary>
	/// Only a shelf holding a hat animates while the shop sells.
	/// </summary>
	public void StartSellingAnimation() {
		if (shouldAnimateWhenShopOpen) {
			shelfAnimator.SetBool("isSelling", true);
		}
	}

	public void StopSellingAnimation() {
		shelfAnimator.SetBool("isSelling", false);
	}

	public void SetCameraToFocusOnHat() {
		GameManager.instance.cameraInstance.CameraFocusToPosition(cameraFocusTransform.position);
	}
}
