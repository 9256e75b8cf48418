/*
 * Gathers the holes, ball-target spawners and grass under one table group when it wakes, and gives
 * each hole a back-reference to this manager. Start places the requested number of ball targets on
 * random eligible spawners. Other code can recolour the grass and add a double life to a random
 * hole. Perfect hoops are counted so that the last hole of the group triggers a stronger
 * vibration.
 */
using UnityEngine;

public class TableGroupManager : MonoBehaviour
{
	public float tableLength;
	private int perfectCount;
	public int ballTargetSpawnAmount = 1;

	[Header("Debug")]
	public HoleController[] holeList;
	private float lastHoopYPos;
	private BallTargetSpawner[] ballTargetSpawnerList;
    private GrassController[] grassList;

	void Awake()
	{
		holeList = GetComponentsInChildren<HoleController>();
		ballTargetSpawnerList = GetComponentsInChildren<BallTargetSpawner>();

		for(int i = 0; i < holeList.Length; i++)
		{
			// Gives each hole a back-reference to this manager.
			holeList[i].tableGroupManager = this;
		}

        grassList = GetComponentsInChildren<GrassController>();
	}

	void Start()
	{
		SpawnBallTarget();
	}

    public void UpdateGrassColor()
    {
        for(int i = 0; i < grassList.Length; i++)
        {
            grassList[i].UpdateGrassColor();
        }
    }

	public void SpawnDoubleLifeHole()
	{
        if (holeList.Length == 0)
        {
            return;
        }

        // A single random pick: if that hole already has a double life nothing is added, with no
        // retry.
        int randomHole = Random.Range(0,holeList.Length);

        if (!holeList[randomHole].isDoubleLife)
        {
			holeList[randomHole].SpawnDoubleLife();
        }
	}

	private void SpawnBallTarget()
	{
		int successfulSpawnCount = 0;
		int spawnerThatCanBallSpawned = 0;

		for(int i = 0; i < ballTargetSpawnerList.Length; i++)
		{
			if (!ballTargetSpawnerList[i].mustSpawnBall) 
			{
				spawnerThatCanBallSpawned++;
			}
		}

		// Caps the target count at the number of spawners that are not mustSpawnBall.
		if (spawnerThatCanBallSpawned < ballTargetSpawnAmount) 
		{
			ballTargetSpawnAmount = spawnerThatCanBallSpawned;
		}

		while (successfulSpawnCount < ballTargetSpawnAmount) 
		{
			// Draws random spawners until enough unspawned, non-mustSpawnBall ones have spawned a
			// target.
			BallTargetSpawner targetSpawner = ballTargetSpawnerList[Random.Range(0,ballTargetSpawnerList.Length)];

			if(!targetSpawner.spawned && !targetSpawner.mustSpawnBall)
			{
				targetSpawner.SpawnBallTarget();
				successfulSpawnCount++;
			}
		}
	}

    public void HoopPerfect(Vector3 pos, int hoopOrderIndex)
	{
		perfectCount++;

		// Only the perfect that brings the count equal to the number of holes found in Awake gives
		// the success vibration; every other one gives a light vibration.
		if(perfectCount == holeList.Length)
		{
            GameSingleton.VibrateSuccess();
		}
		else
		{
			GameSingleton.VibrateLight();
		}
	}
}
