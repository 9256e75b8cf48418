/*
 * Builds the course ahead of the player one zone at a time. Each SpawnTables call lays
 * amountToSpawn table groups end to end along z. They are drawn from the regular difficulty levels
 * and, when the special event manager provides them, from special event levels, with odds that
 * depend on the zone count. lastZPos carries the end of the last placed group from one call to the
 * next, and the spawn and zone-change triggers are moved to the start of each new zone. zoneCount
 * rises after each zone and drives grass color, environment effect and table odds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CourseManager : MonoBehaviour {

    public Color[] grassColorList;
    public EnvironmentEffects.Type[] environmentEffectList;
    public GameObject doubleLifeParticlePrefab;
    public GameObject sparkleParticlePrefab;
    public float initialSpawnZPosition;
    public GameObject spawnTriggerPrefab;
    public GameObject environmentTriggerPrefab;
    public float zGapBetweenEachGroup;
    public GameObject powerUpExtraShotPrefab;
    public Teleporter teleporterPrefab;
    public float costumeProbability = 0.05f;
    public int amountToSpawn;
    public GameObject droppedParticleFX;
    public GameObject waterSplashParticleFX;
    /// <summary>
    /// Added to every level's double life chance when a table is placed.
    /// </summary>
    public float extraProbabilityOfSpawningDoubleLife {
        get;
        set;
    }
    public TableDifficulty[] tableDifficultyList;
    public TableDifficulty[] specialEventTableDifficultyList;
    private int numberOfSpawn;
    /// <summary>
    /// z where the previous group ends; each SpawnTable advances it.
    /// </summary>
    private float lastZPos;
    private int zoneCount;
    private float totalLength;
    private GameObject spawnTrigger;
    private GameObject environmentTrigger;
    private List<float> currentSpawnAmountPerLevel;

    private List<float> currentSpawnAmountSpecialTablePerLevel;
    private int maximumTierToSpawn;
    public float probabilityOfSpawningSpecialEventsTable;
    private int maxSpecialTablePerZone;

    // Use this for initialization
    private void Awake()
    {
        // Tables start from the configured position, and each level learns its own index in the
        // list.
        lastZPos = initialSpawnZPosition;

        for (int i = 0; i < tableDifficultyList.Length; i++)
        {
            tableDifficultyList[i].index = i;
        }
    }

    private void Start()
    {
        // Can be null, which means no special event tables on this course.
        specialEventTableDifficultyList = GameManager.instance.specialEventManagerInstance.GetSpecialEventTableDifficulty();
        if (specialEventTableDifficultyList != null)
        {
            for (int i = 0; i < specialEventTableDifficultyList.Length; i++)
            {
                specialEventTableDifficultyList[i].index = i;
            }
        }
        SpawnTables();
    }

    /// <summary>
    /// zoneCount rises at the end of SpawnTables, so while a zone is being built it names that
    /// zone; colors cycle through the list.
    /// </summary>
    public Color GetGrassColorIndex()
    {
        return grassColorList[zoneCount % grassColorList.Length];
    }

    /// <summary>
    /// Subtracts one so that, after SpawnTables has run, it names the zone that was just built.
    /// </summary>
    public EnvironmentEffects.Type GetEnvironmentEffects() {
        return environmentEffectList[(zoneCount - 1) % environmentEffectList.Length];
    }

    

    /// <summary>
    /// Each call recomputes every level's odds for the current zone count, so the mix of tables
    /// changes as zones pass.
    /// </summary>
    public void SpawnTables()
    {
        totalLength = 0;

        currentSpawnAmountPerLevel = new List<float>();

        for (int i = 0; i < tableDifficultyList.Length; i++)
        {
            // Every level keeps its place, including those whose probability is 0 for this zone,
            // because positions in this list are used as indexes into tableDifficultyList; a
            // draw on a level at 0 is rejected.
            float probabilityForTheLevel = tableDifficultyList[i].GetSpawnProbabilityAfterDecreaseAmount(zoneCount);

            currentSpawnAmountPerLevel.Add(probabilityForTheLevel);
        }

        if (specialEventTableDifficultyList != null)
        {
            currentSpawnAmountSpecialTablePerLevel = new List<float>();
            for (int i = 0; i < specialEventTableDifficultyList.Length; i++)
            {
                float probabilityForTheLevel = specialEventTableDifficultyList[i].GetSpawnProbabilityAfterDecreaseAmount(zoneCount);

                currentSpawnAmountSpecialTablePerLevel.Add(probabilityForTheLevel);

            }

        }
        

        // Update the SpawnTrigger position initially as well
        if (spawnTrigger == null)
        {
            spawnTrigger = Instantiate(spawnTriggerPrefab);
        }
        // The spawn trigger sits just past the end of the previous zone and the zone-change
        // trigger just before it; clearing the flag lets the reused trigger fire again.
        spawnTrigger.transform.position = new Vector3(0, 0, (lastZPos + 2.0f));


        spawnTrigger.SetActive(true);
        spawnTrigger.GetComponent<SpawnTrigger>().triggered = false;

        if (environmentTrigger == null) {
            environmentTrigger = Instantiate(environmentTriggerPrefab);
        }

        environmentTrigger.transform.position = new Vector3(0, 0, (lastZPos - 2.5f));

        environmentTrigger.SetActive(true);

        // Cap on special tables: 0 without special levels, 2 in the first zone, and later
        // Random.Range(2, min(zoneCount + 3, 5)) with an exclusive upper bound, so zone 1 gives 2
        // or 3 and zone 2 onward gives 2 to 4.
        if (specialEventTableDifficultyList == null) {
            maxSpecialTablePerZone = 0;
        } else {
            maxSpecialTablePerZone = 2;
            if (zoneCount > 0) {
                maxSpecialTablePerZone = Random.Range(2,Mathf.Min((zoneCount + 3),5));
            }
        }

        // The first zone gets no zone-change effect.
        if (zoneCount > 0) {
            environmentTrigger.GetComponent<ZoneChangeTrigger>().SpawnParticleObject();
            environmentTrigger.GetComponent<ZoneChangeTrigger>().ResetEnvironmentChange();
        }
       

        int numberOfTablesSpawned = 0;
        int numberOfSpecialTablesSpawned = 0;
        // A pass may place nothing: a table counts only when its randomly chosen level passes its
        // own odds, so a level at 0.2 is placed on about one fifth of the passes that pick it.
        while (numberOfTablesSpawned < amountToSpawn)
        {
            float randomProbabilityOfSpawningSpecialTable = Random.Range(0.0f,1.0f);
            // A special table is tried only below the cap and with
            // probabilityOfSpawningSpecialEventsTable; otherwise a regular one is tried.
            if(numberOfSpecialTablesSpawned < maxSpecialTablePerZone && randomProbabilityOfSpawningSpecialTable < probabilityOfSpawningSpecialEventsTable){
                int randomSpecialTableIndex = Random.Range(0, currentSpawnAmountSpecialTablePerLevel.Count);              
                float randomSpawnProbabilityForSpecialTable = Random.Range(0.0f, 1.0f);
                if (randomSpawnProbabilityForSpecialTable < currentSpawnAmountSpecialTablePerLevel[randomSpecialTableIndex])
                {
                    SpawnTable(specialEventTableDifficultyList[randomSpecialTableIndex].GetRandomTable(),(specialEventTableDifficultyList[randomSpecialTableIndex].probabilityOfSpawningDoubleLife + extraProbabilityOfSpawningDoubleLife));
                    numberOfTablesSpawned++;
                    numberOfSpecialTablesSpawned++;
                }
            } else {               
                int randomTableIndex = Random.Range(0, currentSpawnAmountPerLevel.Count);              
                float randomSpawnProbability = Random.Range(0.0f, 1.0f);
                if (Random.Range(0.0f, 1.0f) < currentSpawnAmountPerLevel[randomTableIndex])
                {
                    SpawnTable(tableDifficultyList[randomTableIndex].GetRandomTable(),(tableDifficultyList[randomTableIndex].probabilityOfSpawningDoubleLife + extraProbabilityOfSpawningDoubleLife));
                    numberOfTablesSpawned++;
                }
            }
        }


        // zoneCount is raised last so that every table in this zone used the same count.
        numberOfSpawn++;
        zoneCount++;

    }

    /// <summary>
    /// Places the group one gap after the previous one, moves lastZPos to its far end and, with the
    /// given chance, adds a double life hole.
    /// </summary>
    private void SpawnTable(GameObject tablePrefab,float probabilityOfSpawningDoubleLife) {
        GameObject tableToSpawn = Instantiate(tablePrefab, 
            new Vector3(0, 0, (lastZPos + zGapBetweenEachGroup)),Quaternion.identity);

        TableGroupManager tableGroupManager = tableToSpawn.GetComponent<TableGroupManager>();
        lastZPos = (tableGroupManager.tableLength + tableGroupManager.transform.position.z);
        totalLength += tableGroupManager.tableLength;
        tableGroupManager.UpdateGrassColor();
       

        if (Random.Range(0.0f, 1.0f) < probabilityOfSpawningDoubleLife)
        {
            tableGroupManager.SpawnDoubleLifeHole();
        }
    }



}
