/*
 * Hole variant that, when a baseball is sunk, shows the special-event text effect at the hole,
 * raises BaseballSinked and plays the baseball sound.
 */
using UnityEngine;

public class HoleBaseballController : HoleController {
	protected override void ExtraCheckForSpecialEventTable(TargetBall targetBall) {
        if (targetBall.ballType == Ball.Type.Baseball) {
            GameManager.instance.canvasMgrInstance.ShowSpecialEventTextFX(this.transform.position);
            EventManager.TriggerEvent("BaseballSinked");
            SoundManager.PlaySFXInArray(SoundManager.instance.baseballSFX, this.transform.position, 1f);
        }
    }
}
