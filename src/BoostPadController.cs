/*
 * Keeps a list of the colliders inside its trigger, adding them on enter and removing them on
 * exit, next to a configurable Force vector.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostPadController : MonoBehaviour {

	public Vector3 Force = Vector3.zero;
	private List<Collider> objects = new List<Collider> ();

	void OnTriggerEnter(Collider other){
		objects.Add (other);
	}

	void OnTriggerExit(Collider other){
		objects.Remove (other);
	}

}
