/*
 * Marks where a target ball appears. On Start it hides its mesh and, when mustSpawnBall is set,
 * takes a pooled ball of a type chosen by the three headed priorities. It then places and detaches
 * the ball and may give it a costume.
 */
using System;
using UnityEngine;

public class BallTargetSpawner : MonoBehaviour {
	public bool mustSpawnBall;

	[Header("1st Priority")]
	public Ball.Type[] ballTypeRandomList;

	[Header("2nd Priority")]
	public bool spawnAnyRandomBallTarget;

	[Header("3rd Priority")]
	public Ball.Type ballTypeToSpawn;

	public bool spawned {
		get;set;
	}

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer> ().enabled = false;
		transform.localScale = Vector3.one;
		if (mustSpawnBall) {
			SpawnBallTarget ();
		}
	}

	public virtual void SpawnBallTarget(){

		GameObject ball;

		// A non-empty random list wins even when spawnAnyRandomBallTarget is false. The fixed
		// ballTypeToSpawn is used only when the flag is off and the list is empty.
		if (spawnAnyRandomBallTarget || ballTypeRandomList.Length > 0) {
			if (ballTypeRandomList.Length > 0) {
				int randomIndex = UnityEngine.Random.Range(0,ballTypeRandomList.Length);
				ball = GameManager.instance.poolingManagerInstance.GetPooledBallTarget (ballTypeRandomList [randomIndex]);
			} else {
				ball = GameManager.instance.poolingManagerInstance.GetRandomPooledBallTarget ();
			}
		} else {
			ball = GameManager.instance.poolingManagerInstance.GetPooledBallTarget (ballTypeToSpawn);
		}

		ball.transform.SetParent (transform, false);
		ball.transform.localPosition = Vector3.zero;

		// The marker gets a random yaw and a -30 pitch while the ball is still parented at its
		// centre, so the ball turns with it.
		Vector3 euler = transform.localRotation.eulerAngles;
		euler.y = UnityEngine.Random.Range (0, 360);
		euler.x = -30;
		transform.localRotation = Quaternion.Euler (euler);

		spawned = true;

		ball.GetComponent<TargetBall> ().ResetTargetBall ();

		// Detaching with worldPositionStays true keeps the rotated pose, so the ball no longer
		// follows the marker.
		ball.transform.SetParent (null, true);

		ball.SetActive (true);

		// Costume roll: with costumeProbability 0.3, about 30% of spawns qualify. Up to the
		// gameplay objective tutorial state, CostumeManager must also agree.
		if (UnityEngine.Random.Range (0f, 1f) <= GameManager.instance.courseManagerInstance.costumeProbability) {
			if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState <= Tutorial.State.GameplayObjective) {
				if (CostumeManager.ShouldSpawnCostumeForTutorial ()) {
					ball.GetComponent<TargetBall> ().SpawnCostume ();
				}
			} else {
				ball.GetComponent<TargetBall> ().SpawnCostume ();
			}
		}
			
	}

}
