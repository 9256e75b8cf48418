/*
 * Hole variant that, when a bowling pin is sunk, shows the special-event text effect at the hole,
 * raises BowlingPinSinked and plays the bowling sound.
 */
using UnityEngine;

public class HoleBowlingController : HoleController {
	protected override void ExtraCheckForSpecialEventTable(TargetBall targetBall) {
        if (targetBall.ballType == Ball.Type.BowlingPin) {
            GameManager.instance.canvasMgrInstance.ShowSpecialEventTextFX(this.transform.position);
            EventManager.TriggerEvent("BowlingPinSinked");
            SoundManager.PlaySFXInArray(SoundManager.instance.bowlingSFX, this.transform.position, 1f);
        }
    }
}
