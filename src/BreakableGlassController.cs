/*
 * Glass that breaks when the player enters its trigger. An optional particle prefab spawns at its
 * position with the prefab's own rotation, then the glass object is destroyed.
 */
using UnityEngine;

public class BreakableGlassController : MonoBehaviour {
    public GameObject breakParticlePrefab;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == CONSTANTS.LAYER_PLAYER)
        {
            if (breakParticlePrefab != null)
            {
                Instantiate(breakParticlePrefab, transform.position, breakParticlePrefab.transform.rotation);
            }
            Destroy(gameObject);

        }
    }
}
