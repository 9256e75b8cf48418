/*
 * Makes a target ball hop around the field while it is on screen and bob up and down between hops.
 * Becoming visible or falling asleep starts two loops: portingTween, which calls Porting at a
 * fixed interval, and levitateTween, which bobs the ball. Porting shrinks the ball, makes its
 * physics kinematic, moves it to a random spot over grass, regrows it and restores physics. Hits
 * from the player or other balls and leaving the screen kill both loops, so the ball stays where
 * it was struck.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class TargetBallPortal : TargetBall
{
    #region Public variable
    public ParticleSystem disappearParticle;
    public ParticleSystem appearParticle;

    public AudioClip disappearSFX;
    public AudioClip appearSFX;

    [Header("Portal Search Range")]
    public float xMinPosPortal = -3;
    public float xMaxPosPortal = 3;

    public float delayForEachSequence = 2.0f;
    #endregion

    #region Private variable
    Tween portingTween;
    Tween levitateTween;
    public float zMinGapPortal;
    public float zMaxGapPortal;
    int currentPositionIndex;
    Vector3 originalPos;

    float levitateDuration = 0.15f;
    float levitateMovementRange = 0.06f;
    #endregion

    #region Private Methods
    /// <summary>
    /// Picks a random x in [xMinPosPortal, xMaxPosPortal] and a z that is zMinGapPortal to
    /// zMaxGapPortal ahead of the current z. For example, at z = 10 with gaps 2 and 5 it picks a z
    /// in [12, 15]. It then casts a ray down from y = 1.5 and accepts the spot only if the first
    /// collider hit has a GrassController. After 101 failed tries it returns the current position,
    /// so the loop always ends.
    /// </summary>
    Vector3 GetNextPossiblePosition()
    {
        int attempts = 0;

        while (true)
        {
            Vector3 nextPos = transform.position;
            nextPos.x = UnityEngine.Random.Range(xMinPosPortal, xMaxPosPortal);
            nextPos.z = UnityEngine.Random.Range(transform.position.z + zMinGapPortal, transform.position.z + zMaxGapPortal);
            nextPos.y = 1.5f;

            RaycastHit hit;
            if (Physics.Raycast(nextPos, transform.TransformDirection(Vector3.down), out hit, Mathf.Infinity))
            {
                if (hit.collider.GetComponent<GrassController>() != null)
                {
                    // The spot is returned at ground height 0.1, not at the ray's start height of
                    // 1.5.
                    nextPos.y = 0.1f;
                    return nextPos;
                }
            }

            attempts += 1;
            if (attempts > 100)
            {
                Vector3 error = transform.position;
                error.y = 0.1f;
                return error;
            }
        }
    }
    #endregion

    #region Abstract method
    protected override void ExtraActionWhenBecomeVisible()
    {
        StartPortingSequence();
        Levitate();
    }

    protected override void ExtraReset()
    {
    }
    #endregion

    #region MonoBehavior methods
    void Start()
    {
        // The bob uses absolute Y targets around this height, which is captured once here, not
        // around the position after a hop.
        originalPos = transform.position;
    }
    #endregion

    #region DG Tween methods
    void Levitate()
    {
        if (levitateTween != null)
            levitateTween.Kill();

        // Each of the four 0.15 s steps goes up 0.06, back, down 0.06 and back, so one bob cycle
        // takes 0.6 s. Calling Levitate kills the previous loop first, so bobs never stack.
        levitateTween = DOTween.Sequence().SetLoops(-1)
        .Append(transform.DOMoveY(originalPos.y + levitateMovementRange, levitateDuration).SetEase(Ease.OutQuad))
        .Append(transform.DOMoveY(originalPos.y, levitateDuration).SetEase(Ease.InQuad))
        .Append(transform.DOMoveY(originalPos.y - levitateMovementRange, levitateDuration).SetEase(Ease.OutQuad))
        .Append(transform.DOMoveY(originalPos.y, levitateDuration).SetEase(Ease.InQuad));
    }

    protected override void ExtraActionWhenBecomeInvisible()
    {
        // Killing the loop leaves a hop already in progress to finish on its own tweens, so the
        // ball still regrows and gets its physics back.
        if (portingTween != null)
            portingTween.Kill();

        if (levitateTween != null)
            levitateTween.Kill();
    }

    /// <summary>
    /// Once the ball is struck, it stops hopping and bobbing. Only sleeping or becoming visible
    /// again restarts them.
    /// </summary>
    protected override void ExtraActionOnCollideWithPlayer()
    {
        if (portingTween != null)
            portingTween.Kill();

        if (levitateTween != null)
            levitateTween.Kill();
    }

    public override void SpawnCostume()
    {

    }

    /// <summary>
    /// When the ball comes to rest after being hit, hopping resumes.
    /// </summary>
    public override void ExtraActionOnSleep()
    {
        StartPortingSequence();
        Levitate();
    }

    protected override void ExtraActionOnCollideWithOtherBall(GameObject other)
    {
        if (portingTween != null)
            portingTween.Kill();

        if (levitateTween != null)
            levitateTween.Kill();
    }

    #endregion

    #region DG Tween methods

    void StartPortingSequence()
    {
        if (portingTween != null)
            portingTween.Kill();

        // Clears all tweens on the transform, including any half-done hop, before the new loop
        // starts.
        transform.DOKill();
        transform.DORotate(new Vector3(0, transform.position.y, 0), 0.2f);

        // The first hop comes after 1 s, then one every delayForEachSequence (2 s by default). The
        // callback does not wait for the 0.3 s hop tweens, which run alongside the interval.
        portingTween = DOTween.Sequence().SetDelay(1).
            SetLoops(-1).
            AppendCallback(() => Porting()).
            AppendInterval(delayForEachSequence);
    }

    void Porting()
    {
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.15f).OnStart(() =>
        {
            SoundManager.PlaySFXInArray(disappearSFX, transform.position);
            if (disappearParticle != null)
                disappearParticle.Play();
        }).OnComplete(() =>
        {
            // Kinematic mode keeps physics from acting on the ball while it is teleported and
            // regrown. NonKinematic restores it only when the regrow completes.
            targetBallPhysicsInstance.Kinematic();
            transform.position = GetNextPossiblePosition();
            transform.DORotate(new Vector3(0, transform.position.y, 0), 0.2f);
            transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).OnStart(() =>
            {
                SoundManager.PlaySFXInArray(appearSFX, transform.position);
                if (appearParticle != null)
                    appearParticle.Play();
            }).OnComplete(() =>
           {
               targetBallPhysicsInstance.NonKinematic();
           });
        });
    }
    #endregion
}
