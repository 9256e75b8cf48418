using UnityEngine;

/// <summary>
/// Picks boss tables at random, weighted per entry and never the same twice in a row.
/// </summary>
public class BossTableDifficulty : MonoBehaviour {
    public GameObject[] tablePrefab;
    /// <summary>
    /// Accept chance per table, by matching index, where 1 always accepts and 0 never does.
    /// </summary>
    public float[] individualChunkSpawnProbability;
    private int lastIndexReturned;

    void Awake()
    {
        // -1 means no table has been returned yet, so any index is allowed.
        lastIndexReturned = -1;
    }

    public GameObject GetRandomBossTable()
    {
        // get random index
        int randomIndex = Random.Range(0, tablePrefab.Length);

        // choose the table based on probability
        while (true)
        {
            // get random index
            randomIndex = Random.Range(0, tablePrefab.Length);

            // get a new index when repeated
            while (randomIndex == lastIndexReturned && tablePrefab.Length > 1)
            {
                // Rerolls repeats only when another table exists, otherwise one table would loop
                // forever.
                randomIndex = Random.Range(0, tablePrefab.Length);
            }

            // decide the chunk based on probability
            float chunkProbabilityRandom = Random.Range(0f, 1f);
            // At least one entry besides the last pick needs a chance above 0, or the loop never
            // returns.
            if (chunkProbabilityRandom <= individualChunkSpawnProbability[randomIndex])
            {
                lastIndexReturned = randomIndex;
                return tablePrefab[randomIndex];
            }

            // otherwise a new configuration is tried
        }

    }

}
