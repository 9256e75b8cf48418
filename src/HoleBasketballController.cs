/*
 * Hole variant that, when a basketball is sunk, shows the special-event text effect at the hole,
 * raises BasketBallSinked and plays the basketball sound.
 */
using UnityEngine;

public class HoleBasketballController : HoleController {
	protected override void ExtraCheckForSpecialEventTable(TargetBall targetBall) {
        if (targetBall.ballType == Ball.Type.Basketball) {
            GameManager.instance.canvasMgrInstance.ShowSpecialEventTextFX(this.transform.position);
            EventManager.TriggerEvent("BasketBallSinked");
            SoundManager.PlaySFXInArray(SoundManager.instance.basketballSFX, this.transform.position, 1f);
        }
    }
}
