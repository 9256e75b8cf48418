/*
 * Picks table prefabs at random, weighted by a per-table chance, and keeps the same table from
 * coming back for a set number of picks. currentMinGapList holds each table's remaining wait. A
 * positive wait blocks that table, and each successful pick ages every wait by one. A second
 * method turns a trigger count into a group spawn chance that falls off linearly.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableDifficulty : MonoBehaviour
{
    public int minimumGapBetweenSpawningSameTable = 3;
    public float probabilityOfSpawningDoubleLife;
    public float groupProbabilityDecreaseRate;
    public float groupMinProbability;

    public GameObject[] tablePrefab;
    public float[] individualChunkSpawnProbability;

    public int index { get; set; }

    [HideInInspector]
    public List<int> currentMinGapList;

	private void Awake()
	{
		currentMinGapList = new List<int> ();
		for (int i = 0; i < tablePrefab.Length; i++) 
		{
			currentMinGapList.Add (0);
		}

		// Capping the gap at Length-1 means at most Length-1 tables can be blocked at once, so one
		// is always free. With 4 tables and a gap of 3, picks A, B, C leave A at 1, so D is the
		// only free table until A's wait runs out.
		if (minimumGapBetweenSpawningSameTable >= tablePrefab.Length-1) 
		{
			minimumGapBetweenSpawningSameTable = tablePrefab.Length-1;
		}
	}

	private void UpdateMinGapForIndex(int tableIndex)
	{
		currentMinGapList[tableIndex] = minimumGapBetweenSpawningSameTable;
	}

	private void UpdateMinGapList()
	{
		for (int i = 0; i < currentMinGapList.Count; i++) 
		{
			currentMinGapList [i] -= 1;
		}
	}

	public GameObject GetRandomTable()
	{
        int randomIndex = Random.Range (0, tablePrefab.Length);

        // Retries until a free table also passes its own chance. A failed chance changes no waits.
        while(true)
        {
            randomIndex = Random.Range (0, tablePrefab.Length);

		    while(currentMinGapList[randomIndex] > 0)
		    {
			    randomIndex = Random.Range (0, tablePrefab.Length);
		    }

		    float tempChance = Random.Range(0f, 1f);

		    if (tempChance <= individualChunkSpawnProbability [randomIndex]) 
		    {
                // Every wait drops by one first; then the chosen table gets the full gap, so it
                // stays blocked for that many later picks.
                UpdateMinGapList();
                UpdateMinGapForIndex (randomIndex);
			    return tablePrefab [randomIndex];
		    }
        }
	}

    public float GetSpawnProbabilityAfterDecreaseAmount(int amountOfCountTrigger)
    {
        float probability = 0.0f;

        if (amountOfCountTrigger < index)
        {
            return probability;
        }

        // For example, with index 2, a rate of 0.1 and a minimum of 0.3, a count of 5 gives
        // 1-3×0.1=0.7 and a count of 12 gives max(0, 0.3)=0.3. A count below index gives 0.
        probability = Mathf.Max(1.0f - ((amountOfCountTrigger - index) * groupProbabilityDecreaseRate), groupMinProbability);

        return probability;
    }
}
