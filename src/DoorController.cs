/*
 * Opens and closes a pair of doors forever: the halves slide 1.6 units in opposite directions
 * along local Z over 0.8 s and back. Both start after the same random delay, so they stay in step.
 */
using DG.Tweening;
using UnityEngine;

public class DoorController : MonoBehaviour
{
    public Transform leftDoor;
    public Transform rightDoor;

    public float randomDelayMin = 1f;
    public float randomDelayMax = 1f;
    // Start is called before the first frame update
    void Start()
    {
        // With the default min and max of 1, the delay is always 1 second.
        var randomDelay = Random.Range(randomDelayMin, randomDelayMax);
        leftDoor.DOLocalMoveZ(1.6f, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuint).SetDelay(randomDelay);
        rightDoor.DOLocalMoveZ(-1.6f, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuint).SetDelay(randomDelay);
    }
}
