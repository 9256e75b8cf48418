/*
 * Hole variant that, when a soccer ball is sunk, shows the special-event text effect at the hole,
 * raises SoccerBallSinked and plays the soccer sound.
 */
using UnityEngine;

public class HoleSoccerController : HoleController {
	protected override void ExtraCheckForSpecialEventTable(TargetBall targetBall) {
        if (targetBall.ballType == Ball.Type.Soccer) {
            GameManager.instance.canvasMgrInstance.ShowSpecialEventTextFX(this.transform.position);
            EventManager.TriggerEvent("SoccerBallSinked");
            SoundManager.PlaySFXInArray(SoundManager.instance.soccerSFX, this.transform.position, 1f);
        }
    }
}
