/*
 * Starts the linked enemy laser appearing once a player-layer collider enters this trigger.
 */
using UnityEngine;

public class EnemyLaserTriggerController : MonoBehaviour {

	public EnemyLaserController enemyLaserInstance;

	private void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == CONSTANTS.LAYER_PLAYER){
			enemyLaserInstance.StartAppearing();
		}
	}
}
