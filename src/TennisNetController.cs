/*
 * Moves a tennis net up and down in an endless loop: up to local Y 1.25 in 0.7s, hold 0.5s, back
 * to the start height in 0.7s, wait 1.5s, then repeat. Awake starts the loop. BecomeInvisible
 * stops it and lowers the net in 0.2s, and BecomeVisible starts it again.
 */
using DG.Tweening;
using UnityEngine;

public class TennisNetController : MonoBehaviour
{
    public Transform tennisNetTransform;
    /// <summary>
    /// Only the max is set, so the min stays 0 and each start waits a random 0 to 0.5s, which puts
    /// separate nets out of step.
    /// </summary>
    float randomDelayMin, randomDelayMax = 0.5f;

    Vector3 tennisOriginalLocalPosition;
    Tween tennisNetTween;
    bool isVisible;

    void Awake()
    {
        tennisOriginalLocalPosition = tennisNetTransform.localPosition;

        StartSequence();
    }

    private void StartSequence()
    {
        var stateBDuration = .5f;
        var stateCDuration = 1.5f;
        var randomDelayDuration = Random.Range(randomDelayMin, randomDelayMax);

        if (tennisNetTween != null)
        {
            tennisNetTween.Kill();
        }

        tennisNetTween = DOTween.Sequence()
            // Loop
            .SetDelay(randomDelayDuration)
            .SetLoops(-1, LoopType.Restart)
            .Append(tennisNetTransform.DOLocalMoveY(1.25f, .7f).SetEase(Ease.InOutQuint)) // Go up
            .AppendInterval(stateBDuration)
            .Append(tennisNetTransform.DOLocalMoveY(tennisOriginalLocalPosition.y, .7f).SetEase(Ease.InOutQuint)) // Go down
            .AppendInterval(stateCDuration); // Empty time at the end before repetition
    }

    public void BecomeVisible()
    {
        // isVisible starts false, so the first BecomeVisible restarts the loop already begun in
        // Awake.
        if (isVisible)
        {
            return;
        }

        isVisible = true;
        StartSequence();
    }

    public void BecomeInvisible()
    {
        isVisible = false;

        if (tennisNetTween != null)
        {
            tennisNetTween.Kill();
        }

        tennisNetTransform.DOLocalMoveY(tennisOriginalLocalPosition.y, 0.2f);
    }
}
