/*
 * Stops the fire particles when an object on the player layer enters its trigger.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class CampFireController : MonoBehaviour {

	public ParticleSystem fireParticle;

	private void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == CONSTANTS.LAYER_PLAYER) {
			fireParticle.Stop();
		}
	}
}
