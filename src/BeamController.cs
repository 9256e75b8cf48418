/*
 * Every frame sets world rotation to -90 degrees on X, overriding any rotation inherited from a
 * parent.
 */
using UnityEngine;

public class BeamController : MonoBehaviour {

	void Update () {
        transform.rotation = Quaternion.Euler(new Vector3(-90f,0f,0f));
	}
}
