/*
 * Each spawner takes one pooled enemy of the chosen type on Start and parents it to itself.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public Enemy.Type enemyTypeToSpawn;
    void Start()
    {
        SpawnEnemy();
    }

    void SpawnEnemy()
    {
        var newEnemy = GameManager.instance.poolingManagerInstance.GetPooledEnemy(enemyTypeToSpawn);
        // Passing false keeps the enemy's local position, so it sits relative to the spawner.
        newEnemy.transform.SetParent(transform,false);
        newEnemy.SetActive(true);
        
    }
    
}
