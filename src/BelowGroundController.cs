/*
 * Kill zone below the course. In the special table state the player respawns in the free gift.
 * Otherwise the player is frozen, and the game ends if it is not already over.
 */
using UnityEngine;

public class BelowGroundController : MonoBehaviour {

	void OnTriggerEnter(Collider other){

		if (other.gameObject.layer == CONSTANTS.LAYER_PLAYER) {
            if (GameManager.CurrentState == GameManager.GameState.SpecialTableState) {
                Debug.Log("respawn below ground");
                GameManager.RespawnPlayerInFreeGift();
                return;
            }
            else if(GameManager.CurrentState != GameManager.GameState.GameOverState){
				GameManager.instance.playerInstance.MakePlayerStatic ();
				GameManager.GameOver ();
				return;
			} else {
				GameManager.instance.playerInstance.MakePlayerStatic ();
				return;
			}
		} else if (other.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL) {
			// Target balls are flagged before the game manager removes inactive balls, then are
			// deactivated below like any other non-player collider.
			other.GetComponent<TargetBall> ().removeMeFromGMCheck = true;
            GameManager.RemoveInactiveBalls();
        }

		other.gameObject.SetActive (false);

	}
}
