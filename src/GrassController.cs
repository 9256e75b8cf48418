using UnityEngine;

/// <summary>
/// The grass of a table group: taps and portal hops look for this component to find the ground,
/// and its colour follows the zone.
/// </summary>
public class GrassController : MonoBehaviour {

	public void UpdateGrassColor() {
		GetComponent<Renderer>().material.color = GameManager.instance.courseManagerInstance.GetGrassColorIndex();
	}
}
