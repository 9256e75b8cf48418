/*
 * Basketball target ball with costume spawning and idle blinking left empty.
 */
using UnityEngine;

public class TargetBallBasketball : TargetBall
{
    public override void SpawnCostume()
    {

    }

    public override void IdleBlinkingFace()
    {
    }
}
