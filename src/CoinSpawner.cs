/*
 * Hides its own marker mesh and, at start, rolls once with a 50% chance to place a pooled coin or
 * gem at its position. The coin and gem chances are first raised by GameManager bonuses, then
 * rolled alternately until one succeeds.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour {
    [Header("to be ignored for now")]
    public Pickup.Type pickupType;

    float probabilityOfSpawn = 0.5f;
    float probabilityOfCoin = 0.4f;         
    float probabilityOfGem = 0.06f;         

    void Start ()
    {
        GetComponent<MeshRenderer>().enabled = false;
        probabilityOfCoin += GameManager.ExtraCoinProbability;
        probabilityOfGem += GameManager.ExtraGemProbability;
        if (Random.Range(0f,1f) < probabilityOfSpawn)
        {
            SpawnSomething();
        }
    }

    void SpawnSomething ()
    {
        // Even iterations roll for a coin and odd ones for a gem, so a coin always gets the first
        // chance. If both chances are 0, the loop ends after 1000 rolls with nothing spawned.
        for (int i = 0; i < 1000; i++)
        {
            if (i % 2 == 0)
            {
                if (Random.Range(0f, 1f) < probabilityOfCoin)
                {
                    GameObject spawnedCoin = GameManager.instance.poolingManagerInstance.GetPooledPickup(Pickup.Type.Coin);
                    // SetParent with false keeps local values, so zeroing localPosition puts the
                    // pickup exactly on the spawner. ResetPickup runs before SetActive, so the
                    // pickup is reset before it becomes active.
                    spawnedCoin.transform.SetParent(transform, false);
                    spawnedCoin.transform.localPosition = Vector3.zero;
                    spawnedCoin.GetComponent<PickupController>().ResetPickup();
                    spawnedCoin.SetActive(true);
                    return;
                }
            }
            else
            {
                if (Random.Range(0f, 1f) < probabilityOfGem)
                {
                    GameObject spawnedGem = GameManager.instance.poolingManagerInstance.GetPooledPickup(Pickup.Type.Gem);
                    spawnedGem.transform.SetParent(transform, false);
                    spawnedGem.transform.localPosition = Vector3.zero;
                    spawnedGem.GetComponent<PickupController>().ResetPickup();
                    spawnedGem.SetActive(true);
                    return;
                }
            }
        }
    }
}
