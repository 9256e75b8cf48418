/*
 * Marker that, on Start, hides its own mesh and attaches a pooled angle art wall of the chosen
 * type.
 */
using UnityEngine;

public class ArtWallAngleSpawner : MonoBehaviour {
	public ArtWall.AngleType angleType;

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer> ().enabled = false;

		GameObject artWall = GameManager.instance.poolingManagerInstance.GetPooledArtWallAngleWithType (angleType);
		artWall.SetActive (true);

		// Parenting without keeping world pose, then zeroing local position and rotation, makes
		// the wall take exactly the marker's pose.
		artWall.transform.SetParent (transform,false);
		artWall.transform.localPosition = Vector3.zero;
		artWall.transform.localRotation = Quaternion.Euler (Vector3.zero);

	}

}
