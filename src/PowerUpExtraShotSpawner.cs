/*
 * Hides its own mesh in Awake, and on request instantiates the extra-shot power-up prefab as its
 * child and sets spawned.
 */
using UnityEngine;

public class PowerUpExtraShotSpawner : MonoBehaviour
{
    public bool spawned
    {
        get;
        set;
    }
    void Awake()
    {
        GetComponent<MeshRenderer>().enabled = false;
    }

    public void SpawnPowerUpExtraShot()
    {
        Instantiate(GameManager.instance.courseManagerInstance.powerUpExtraShotPrefab, transform);
        spawned = true;
    }
}
