/*
 * Slides a pair of trap doors open and shut in an endless loop while they are on screen. Awake
 * records each door's closed local position and attaches a TrapDoorMesh to the left door, which
 * forwards visibility events to BecomeVisible and BecomeInvisible. Becoming visible snaps both
 * doors shut and starts one looping sequence per door. Becoming invisible kills both loops and
 * slides the doors closed.
 */
using UnityEngine;
using DG.Tweening;

public class TrapDoorController : MonoBehaviour
{
    public Transform leftDoor;
    public Transform rightDoor;
    float randomDelayMin;
    float randomDelayMax = 0.5f;

    Vector3 leftDoorOriginalLocalPos;
    Vector3 rightDoorOriginalLocalPos;

    Tween leftDoorTween;
    Tween rightDoorTween;

    bool isVisible;

    void Awake()
    {
        leftDoorOriginalLocalPos = leftDoor.localPosition;
        rightDoorOriginalLocalPos = rightDoor.localPosition;

        // Only the left door reports visibility, so that door's renderer alone decides when the
        // loop runs. The back-reference must be set here, before any visibility callback fires.
        leftDoor.gameObject.AddComponent<TrapDoorMesh>();
        leftDoor.GetComponent<TrapDoorMesh>().trapDoorInstance = this;
    }

    void Start()
    {
    }

    #region DG Tween methods
    void StartSequence()
    {
        float delayForEachSequence = 0.5f;
        float delayBeforeCloseForEachSequence = 0.5f;

        // randomDelayMin defaults to 0, so each controller waits between 0 and 0.5 s before its
        // first cycle. Both doors share this delay, so they move together.
        float randomDelay = UnityEngine.Random.Range(randomDelayMin, randomDelayMax);

        if (leftDoorTween != null)
            leftDoorTween.Kill();

        // Snapping back to the closed position makes a restarted loop begin from shut, whatever a
        // killed tween left behind.
        leftDoor.localPosition = leftDoorOriginalLocalPos;
        // Each cycle opens the door 2.3 units along local Z in 0.7 s, waits 0.5 s, closes in 0.7 s
        // and waits 0.5 s, so one cycle takes 2.4 s. Only the left door's sequence plays sounds,
        // so each cycle is heard once.
        leftDoorTween = DOTween.Sequence()
            .SetDelay(randomDelay)
            .SetLoops(-1)
            .AppendCallback(() =>
            {
                SoundManager.PlaySFXInArray(SoundManager.instance.doorTrapOpenSFX, transform.position);
            })
            .Append(leftDoor.DOLocalMoveZ(2.3f, 0.7f)
            .SetEase(Ease.InOutQuint))
            .AppendInterval(delayForEachSequence)
            .AppendCallback(() =>
            {
                SoundManager.PlaySFXInArray(SoundManager.instance.doorTrapCloseSFX, transform.position);
            })
            .Append(leftDoor.DOLocalMoveZ(leftDoorOriginalLocalPos.z, 0.7f)
            .SetEase(Ease.InOutQuint))
            .AppendInterval(delayBeforeCloseForEachSequence);

        if (rightDoorTween != null)
            rightDoorTween.Kill();
        rightDoor.localPosition = rightDoorOriginalLocalPos;
        // The right door mirrors the left one, moving to -2.3 with the same timing and no sounds.
        rightDoorTween = DOTween.Sequence().SetDelay(randomDelay)
            .SetLoops(-1).Append(rightDoor.DOLocalMoveZ(-2.3f, 0.7f)
            .SetEase(Ease.InOutQuint))
            .AppendInterval(delayForEachSequence)
            .Append(rightDoor.DOLocalMoveZ(rightDoorOriginalLocalPos.z, 0.7f)
            .SetEase(Ease.InOutQuint)).
            AppendInterval(delayBeforeCloseForEachSequence);
    }

    public void BecomeVisible()
    {
        // Repeated visibility events do not restart a running loop.
        if (isVisible) return;
        isVisible = true;
        StartSequence();

    }

    public void BecomeInvisible()
    {
        isVisible = false;
        if (leftDoorTween != null)
            leftDoorTween.Kill();

        if (rightDoorTween != null)
            rightDoorTween.Kill();

        // Doors close in 0.2 s from wherever the killed loop left them.
        rightDoor.DOLocalMoveZ(rightDoorOriginalLocalPos.z, 0.2f);
        leftDoor.DOLocalMoveZ(leftDoorOriginalLocalPos.z, 0.2f);

    }
    #endregion
}
