/*
 * Moves an object endlessly around its starting position and, optionally, spins it. Two
 * independent looping sequences drive X and Y separately: each goes out to the min offset and
 * back, then out to the max offset and back. Moves away from the start ease out and returns ease
 * in. StopMoving kills the transform's tweens and both sequences.
 */
using UnityEngine;
using DG.Tweening;

public class Tweener : MonoBehaviour
{
    /// <summary>
    /// Set by StartAnimating and kept so StopMoving can end the loops.
    /// </summary>
    Tween moveXTween;
    Tween moveYTween;
    public float horizontalDuration = 2f;
    public float verticalDuration = 1f;

    public float rotateDuration;

    /// <summary>
    /// Offsets from the start position, not world coordinates: at x 5 with minX -1 and maxX 1, x
    /// goes 4, 5, 6, 5, taking 8 seconds per cycle at the default duration.
    /// </summary>
    public float minX;
    public float maxX;

    public float minY;
    public float maxY;

    void Awake() {
        // A zero duration means no spin is wanted, so no rotation tween is created.
        if (rotateDuration == 0) {
            return;
        }
        
        // Each loop adds one full turn about z over rotateDuration seconds and repeats forever;
        // the blendable form lets it combine with other rotation tweens.
        transform.DOBlendableRotateBy(new Vector3(0, 0,360), rotateDuration, RotateMode.WorldAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);
    }

    public void StopMoving() {
        transform.DOKill();
        moveXTween.Kill();
        moveYTween.Kill();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartAnimating();
    }

    public void StartAnimating() {
        // Captured once at call time, so every offset is measured from wherever the object sits at
        // that moment.
        Vector2 currentPosition = new Vector2(transform.position.x, transform.position.y);

        moveXTween = DOTween.Sequence()
        .SetLoops(-1, LoopType.Restart)
        .Append(transform.DOMoveX(currentPosition.x + minX, horizontalDuration, false).SetEase(Ease.OutQuad))
        .Append(transform.DOMoveX(currentPosition.x, horizontalDuration, false).SetEase(Ease.InQuad))
        .Append(transform.DOMoveX(currentPosition.x + maxX, horizontalDuration, false).SetEase(Ease.OutQuad))
        .Append(transform.DOMoveX(currentPosition.x, horizontalDuration, false).SetEase(Ease.InQuad));

        moveYTween = DOTween.Sequence()
        .SetLoops(-1, LoopType.Restart)
        .Append(transform.DOMoveY(currentPosition.y + minY, verticalDuration, false).SetEase(Ease.OutQuad))
        .Append(transform.DOMoveY(currentPosition.y, verticalDuration, false).SetEase(Ease.InQuad))
        .Append(transform.DOMoveY(currentPosition.y + maxY, verticalDuration, false).SetEase(Ease.OutQuad))
        .Append(transform.DOMoveY(currentPosition.y, verticalDuration, false).SetEase(Ease.InQuad));
    }
}
