/*
 * Spins the saw once per second around world Z while it slides linearly to its mirrored X and back
 * every 2 s. A saw starting at x = 3 sweeps to -3; one at x = 0 stays put.
 */
using DG.Tweening;
using UnityEngine;

public class EnemySawController : MonoBehaviour
{
    void Start()
    {
        
        transform.DOBlendableRotateBy(new Vector3(0, 0, 360), 1, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        transform.DOMoveX(transform.position.x * -1, 2).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

    }
}
