/*
 * Fires an environment change, with a vibration, when the player's z position passes this
 * object's, and notifies the particle object made by SpawnParticleObject. The first pass only
 * latches the trigger; ResetEnvironmentChange re-arms the check.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ZoneChangeTrigger : MonoBehaviour
{
    public bool triggered;
    public GameObject particleObjPrefab;
    GameObject particleObj;
    public int count;

    Transform playerTransform;

    bool firstTime = true;

    void Awake ()
    {
        GetComponent<MeshRenderer>().enabled = false;

        playerTransform = GameManager.instance.playerInstance.transform;

        // Count is raised before each use, so the first spawned particle object gets zone 2.
        count = 1;
    }

    public void SpawnParticleObject ()
    {
        particleObj = Instantiate(particleObjPrefab, transform.position, particleObjPrefab.transform.rotation);

        count++;

        particleObj.GetComponent<EnvironmentParticleController>().SetZone(count);

        particleObj.SetActive(true);
    }

    public void ResetEnvironmentChange ()
    {
        triggered = false;
    }

    void Update ()
    {
        if (triggered == false)
        {
            if (playerTransform.position.z >= transform.position.z)
            {
                triggered = true;

                if (firstTime == true)
                {
                    firstTime = false;

                    // Triggered stays true, so nothing fires again until a reset.
                    return;
                }

                GameSingleton.VibrateSuccess();

                GameManager.EnvironmentChange(GameManager.instance.playerInstance.transform.position);

                // Uses the object from the latest SpawnParticleObject call, which must come before
                // this pass.
                particleObj.GetComponent<EnvironmentParticleController>().TriggerZone();
            }
        }
    }
}
