using DG.Tweening;
using UnityEngine;

public class EnemySpikesController : MonoBehaviour
{
    float originalYPos = 0f;

    public void StartSequenceWithInitialDelay(float initialDelay, float delayInBetween)
    {
        // Y is captured when the sequence starts, so every cycle returns to this height; a spike
        // that is inactive when its strip starts has not run an Awake yet.
        originalYPos = transform.position.y;
        // One cycle is a 2-unit drop, a wait, a rise and a wait, lasting 0.2 + 2 × delayInBetween
        // seconds. The initial delay applies before the first loop.
        DOTween.Sequence().SetDelay(initialDelay).SetLoops(-1, LoopType.Restart)
            .Append(transform.DOMoveY(originalYPos - 2, 0.1f)).AppendInterval(delayInBetween)
            .Append(transform.DOMoveY(originalYPos, 0.1f)).AppendInterval(delayInBetween);
    }
}
