/*
 * Hole variant that, for a sunk golf ball, picks a score label from the ball's attempt count. It
 * sets and shows that special-event text, raises GolfBallSinked and plays the golf sound.
 */
using UnityEngine;

public class HoleGolfController : HoleController {
	protected override void ExtraCheckForSpecialEventTable(TargetBall targetBall) {
        if (targetBall.ballType == Ball.Type.Golf) {
            int numberOfAttempt = targetBall.GetComponent<TargetBallGolf>().numberOfAttempt;
            string textToSet = "PAR!!!";
            // One attempt or fewer gives HOLE IN ONE, two gives EAGLE, three gives BIRDIE, and
            // four or more keep the PAR!!! default.
            if (numberOfAttempt <= 1) {
                textToSet = "HOLE IN ONE!!!";
            } else if (numberOfAttempt == 2) {
                textToSet = "EAGLE!!!";
            } else if (numberOfAttempt == 3) {
                textToSet = "BIRDIE!!!";
            }

            GameManager.instance.canvasMgrInstance.SetSpecialEventTextFX(textToSet);
            GameManager.instance.canvasMgrInstance.ShowSpecialEventTextFX(this.transform.position);
            EventManager.TriggerEvent("GolfBallSinked");
            SoundManager.PlaySFXInArray(SoundManager.instance.golfBallSFX, this.transform.position, 1f);
        }
    }
}
