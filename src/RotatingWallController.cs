/*
 * Spins the object endlessly about world Y, one full turn per duration seconds; a direction of -1
 * reverses it.
 */
using DG.Tweening;
using UnityEngine;

public class RotatingWallController : MonoBehaviour
{

    public int direction = 1;
    public float duration = 3f;

    void Start()
    {
        transform.DOBlendableRotateBy(new Vector3(0,360 * direction,0), duration, RotateMode.WorldAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1,LoopType.Restart);
    }
}
