/*
 * Asks the course manager to spawn tables once, on the first frame the player's z position reaches
 * this object's z.
 */
using UnityEngine;

public class SpawnTrigger : MonoBehaviour {

	public bool triggered { get; set;}
	private Transform playerTransform;

	void Awake()
	{
		playerTransform = GameManager.instance.playerInstance.transform;
	}

	void Update()
	{
		if (triggered)
		{
			return;
		}

		if (playerTransform.position.z >= this.transform.position.z) 
		{
			triggered = true;
			GameManager.instance.courseManagerInstance.SpawnTables();
		}
	}
}
