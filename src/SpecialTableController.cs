/*
 * Places capsule prefabs at fixed spots when the object wakes, choosing one of three
 * prefab-to-spot layouts at random. The spawned objects are kept in a list that DestroyCapsules
 * clears.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialTableController : MonoBehaviour
{
	public Transform playerSpawnTransform;
	public Transform cameraMoveTransform;
	public Transform minZCamera;
	public Transform maxZCamera;
	public Transform[] capsuleTransformList;
	public GameObject[] capsulePrefabList;

	private List<GameObject> capsuleObjList;

	void Awake()
	{
		GenerateCapsule();
	}

	void GenerateCapsule()
	{
		// The integer range is 0 to 3. A 0 puts prefab i at spot i, a 1 reverses the spots, and 2
		// or 3 (half the time) use the fixed three-capsule layout.
		int randIndex = Random.Range(0,4);
		capsuleObjList = new List<GameObject>();
		if (randIndex < 1)
		{
			// Prefabs are indexed by spot count, so there must be at least as many prefabs as
			// spots.
			for(int i=0; i<capsuleTransformList.Length; i++)
			{
				capsuleObjList.Add(Instantiate(capsulePrefabList[i], capsuleTransformList[i]));
			}
		}
		else if (randIndex < 2)
		{
			// With three spots j is 2, so prefab 0 goes to spot 2 and prefab 2 to spot 0.
			int j=capsuleTransformList.Length-1;
			for(int i=0; i<capsuleTransformList.Length; i++)
			{
				capsuleObjList.Add(Instantiate(capsulePrefabList[i], capsuleTransformList[j-i]));
			}	
		}
		else 
		{
			capsuleObjList.Add(Instantiate(capsulePrefabList[0], capsuleTransformList[2]));
			capsuleObjList.Add(Instantiate(capsulePrefabList[1], capsuleTransformList[1]));
			capsuleObjList.Add(Instantiate(capsulePrefabList[2], capsuleTransformList[0]));	
		}
	}

	void DestroyCapsules()
	{
		for(int i=0; i<capsuleObjList.Count; i++)
		{
			// Skips entries that were already destroyed elsewhere.
			if (capsuleObjList[i] != null)
			{
				Destroy(capsuleObjList[i]);
			}
		}
	}
}
