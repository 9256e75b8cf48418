/*
 * On Start, hides this marker's mesh and shows a random pooled pocket art wall in its place. The
 * wall is parented here and snapped to local zero position and rotation.
 */
using UnityEngine;

public class ArtWallPocketSpawner : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer> ().enabled = false;

		GameObject artWall = GameManager.instance.poolingManagerInstance.GetRandomPooledArtWallPocket ();
		artWall.SetActive (true);

		artWall.transform.SetParent (transform,false);
		artWall.transform.localPosition = Vector3.zero;
		artWall.transform.localRotation = Quaternion.Euler (Vector3.zero);

	}

}
