/*
 * Bowling pin target that counts its hits in numberOfAttempt, plays the pin hit clips at full
 * volume, and clears its count on reset.
 */
using UnityEngine;

public class TargetBallBowling : TargetBall
{
    public int numberOfAttempt {get; set;}
    /// <summary>
    /// A player hit sets this to false, so contacts with other balls are not counted until the pin
    /// sleeps. For example, a player hit followed by the pin striking another ball gives a count of
    /// 1.
    /// </summary>
    private bool okToHitByTargetBall = true;

    public override void SpawnCostume()
    {

    }

    protected override void ExtraActionOnCollideWithPlayer()
    {
        numberOfAttempt ++;
        okToHitByTargetBall = false;
    }

    protected override void ExtraActionOnCollideWithOtherBall(GameObject other)
    {
        if (okToHitByTargetBall == true)
        {
            numberOfAttempt ++;
        }
    }

    public override void ExtraActionOnSleep()
    {
        okToHitByTargetBall = true;
    }

    public override void IdleBlinkingFace()
    {
    }

    protected override void ExtraReset()
    {
        numberOfAttempt = 0;
        okToHitByTargetBall = true;
    }

    protected override void PlayHitSound(float magnitude)
    {
        SoundManager.PlaySFXInArray(SoundManager.instance.bowlingPinHitSFX, transform.position, 1f);
    }
}
