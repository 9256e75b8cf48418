/*
 * Hole variant that, when a tennis ball is sunk, shows the special-event text effect at the hole,
 * raises TennisBallSinked and plays the tennis sound.
 */
using UnityEngine;

public class HoleTennisController : HoleController {
	protected override void ExtraCheckForSpecialEventTable(TargetBall targetBall) {
        if (targetBall.ballType == Ball.Type.Tennis) {
            GameManager.instance.canvasMgrInstance.ShowSpecialEventTextFX(this.transform.position);
            EventManager.TriggerEvent("TennisBallSinked");
            SoundManager.PlaySFXInArray(SoundManager.instance.tennisSFX, this.transform.position, 1f);
        }
    }
}
