/*
 * Swings a tennis racket in an endless loop between its starting rotation and the Inspector-set
 * localRotation: 0.7s out, hold 0.5s, 0.7s back, wait 1.5s. Awake starts the loop. BecomeInvisible
 * stops it and eases the racket back in 0.2s, and BecomeVisible starts it again.
 */
using DG.Tweening;
using UnityEngine;

public class TennisRacketController : MonoBehaviour
{
    public Transform tennisRacketTransform;
    /// <summary>
    /// Only the max is set, so the min stays 0 and each start waits a random 0 to 0.5s.
    /// </summary>
    float randomDelayMin, randomDelayMax = 0.5f;

    Vector3 tennisOriginalLocalRotation;
    public Vector3 localRotation;
    Tween tennisRacketTween;
    bool isVisible;

    void Awake()
    {
        tennisOriginalLocalRotation = tennisRacketTransform.localRotation.eulerAngles;

        StartSequence();
    }

    private void StartSequence()
    {
        var stateBDuration = .5f;
        var stateCDuration = 1.5f;
        var randomDelayDuration = Random.Range(randomDelayMin, randomDelayMax);

        // Killing the old sequence first keeps a restart from running two loops on one racket.
        if (tennisRacketTween != null)
        {
            tennisRacketTween.Kill();
        }

        tennisRacketTween = DOTween.Sequence()
            // Loop
            .SetDelay(randomDelayDuration)
            .SetLoops(-1, LoopType.Restart)
            .Append(tennisRacketTransform.DOLocalRotate(localRotation, .7f).SetEase(Ease.InOutQuint)) // Go up
            .AppendInterval(stateBDuration)
            .Append(tennisRacketTransform.DOLocalRotate(tennisOriginalLocalRotation, .7f).SetEase(Ease.InOutQuint)) // Go down
            .AppendInterval(stateCDuration); // Empty time at the end before repetition
    }

    public void BecomeVisible()
    {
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

        if (tennisRacketTween != null)
        {
            tennisRacketTween.Kill();
        }

        tennisRacketTransform.DOLocalRotate(tennisOriginalLocalRotation, 0.2f);
    }
}
