using UnityEngine;

/// <summary>
/// In the shop tutorials, the backing that lifts one part of the shop menu above the tutorial
/// overlay: the open-floor button, the hats, or nothing.
/// </summary>
public class BackingOrderController : MonoBehaviour {

	public GameObject openFloorBacking;
	public GameObject hatsBacking;

	public void ShowOpenFloor() {
		Show(true, false);
	}

	public void ShowHats() {
		Show(false, true);
	}

	public void ShowNothing() {
		Show(false, false);
	}

	void Show(bool openFloor, bool hats) {
		openFloorBacking.SetActive(openFloor);
		hatsBacking.SetActive(hats);
	}
}
