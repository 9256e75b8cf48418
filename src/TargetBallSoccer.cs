/*
 * Soccer target ball without costume or blinking; its hit sound ignores impact magnitude and
 * always plays at full volume.
 */
using UnityEngine;

public class TargetBallSoccer : TargetBall
{
    public override void SpawnCostume()
    {

    }

    public override void IdleBlinkingFace()
    {
    }

    protected override void PlayHitSound(float magnitude)
    {
        SoundManager.PlaySFXInArray(SoundManager.instance.soccerBallHitSFX, transform.position, 1f);
    }
}
