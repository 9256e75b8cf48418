/*
 * Destroys the crate when a player-layer object enters its trigger, first spawning the optional
 * break effect at its position.
 */
using UnityEngine;

public class CratesController : MonoBehaviour {

    public GameObject breakParticlePrefab;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == CONSTANTS.LAYER_PLAYER) {
            if (breakParticlePrefab != null) {
                Instantiate(breakParticlePrefab, transform.position, breakParticlePrefab.transform.rotation);
            }
            Destroy(this.gameObject);
        }
    }
}
