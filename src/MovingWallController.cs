/*
 * Moves an object back and forth along one world axis forever, using a DOTween sequence built once
 * in Start. From its starting position it eases out to +movementRange and eases back in to the
 * start, then does the same on the negative side and restarts. Each leg lasts duration seconds, so
 * one full cycle takes four times duration. Only the chosen axis is tweened; the other two
 * coordinates are left alone.
 */
using UnityEngine;
using DG.Tweening;

public class MovingWallController : MonoBehaviour {

	/// <summary>
	/// Selects which of the three world axes the wall moves along.
	/// </summary>
	public enum axis
	{
		x,
		y,
		z
	}
	/// <summary>
	/// new axis() is the enum's default value, which is x.
	/// </summary>
	public axis movingAxis = new axis();
	public float movementRange = 3;
	public float duration = 0.5f;

	// Use this for initialization
	void Start () {
        // The start position is captured once, so every tween targets fixed world coordinates
        // around this point rather than offsets from wherever the wall is when a loop begins.
        Vector3 currentPosition = transform.position;
        if (movingAxis == axis.z)
        {
            Sequence mySequence = DOTween.Sequence();
            // A loop count of -1 repeats forever; Restart jumps back to the first leg, which joins
            // smoothly because the last leg ends at the start position.
            mySequence.SetLoops(-1, LoopType.Restart);
            // Example: z = 10, movementRange 3, duration 0.5 gives 10 → 13 → 10 → 7 → 10, taking 2
            // seconds per cycle.
            mySequence.Append(transform.DOMoveZ(
                            currentPosition.z + movementRange,
                            duration
                        ).SetEase(Ease.OutQuad))
                            .Append(transform.DOMoveZ(currentPosition.z,
                            duration).SetEase(Ease.InQuad))
                            .Append(transform.DOMoveZ(
                            currentPosition.z - movementRange,
                            duration
                        ).SetEase(Ease.OutQuad))
                            .Append(transform.DOMoveZ(currentPosition.z,
                            duration).SetEase(Ease.InQuad));
        }
        else if (movingAxis == axis.x)
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.SetLoops(-1, LoopType.Restart);
            mySequence.Append(transform.DOMoveX(
                            currentPosition.x + movementRange,
                            duration
                        ).SetEase(Ease.OutQuad))
                            .Append(transform.DOMoveX(currentPosition.x,
                            duration).SetEase(Ease.InQuad))
                            .Append(transform.DOMoveX(
                            currentPosition.x - movementRange,
                            duration
                        ).SetEase(Ease.OutQuad))
                            .Append(transform.DOMoveX(currentPosition.x,
                            duration).SetEase(Ease.InQuad));
        }
        else if (movingAxis == axis.y)
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.SetLoops(-1, LoopType.Restart);
            mySequence.Append(transform.DOMoveY(
                            currentPosition.y + movementRange,
                            duration
                        ).SetEase(Ease.OutQuad))
                            .Append(transform.DOMoveY(currentPosition.y,
                            duration).SetEase(Ease.InQuad))
                            .Append(transform.DOMoveY(
                            currentPosition.y - movementRange,
                            duration
                        ).SetEase(Ease.OutQuad))
                            .Append(transform.DOMoveY(currentPosition.y,
                            duration).SetEase(Ease.InQuad));
        }
    }
}
