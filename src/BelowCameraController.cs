/*
 * Any collider entering this trigger ends the game, but only during play state.
 */
using UnityEngine;

public class BelowCameraController : MonoBehaviour {

	void OnTriggerEnter(Collider other){
        if (GameManager.CurrentState == GameManager.GameState.PlayState) {
            GameManager.GameOver();
        }
	}
}
