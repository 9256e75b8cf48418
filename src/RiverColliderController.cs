/*
 * When a collider on the player or footprint layer enters the trigger, plays a splash sound at the
 * river's position and spawns splash particles at the collider.
 */
using UnityEngine;

public class RiverColliderController : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == (int)GameSingleton.Layer.Player || other.gameObject.layer == (int)GameSingleton.Layer.Footprint)
        {
            SoundManager.PlaySFXInArray(SoundManager.instance.waterSplashSFX, transform.position);
            Instantiate(GameManager.instance.courseManagerInstance.waterSplashParticleFX, other.transform.position, Quaternion.identity);
        }
    }

}
