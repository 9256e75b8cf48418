/*
 * Makes a target ball cycle its spikes out and in on a timer, freezing the ball while the spikes
 * are out. Start and sleeping call TurnSpikesOn, which builds an endless sequence that sets
 * spikesOn, freezes the ball, scales every spike and later reverses these steps. Collisions kill
 * the loop only while spikesOn is false, and ExtraReset kills it and clears the flag.
 */
using UnityEngine;
using DG.Tweening;
public class TargetBallSpiky : TargetBall
{
    #region Public variable
    public Transform[] spikeList;
    #endregion

    #region Private variable
    Tween spikesTween;
    bool spikesOn;
    #endregion

    #region Private method
    /// <summary>
    /// Tweens each spike's Y scale to 2 (out) or 0 (in) over 0.25 s, keeping X and Z at 0.1. Spikes
    /// extend with InQuad and retract with OutQuad.
    /// </summary>
    void TurnSpikes(bool shouldTurnOn)
    {
        // true == ON
        float newScale = shouldTurnOn ? 2 : 0;

        for (int i = 0; i < spikeList.Length; i++)
        {
            if (shouldTurnOn)
            {
                spikeList[i].DOScale(new Vector3(0.1f, newScale, 0.1f), 0.25f).SetEase(Ease.InQuad);
            }
            else
                spikeList[i].DOScale(new Vector3(0.1f, newScale, 0.1f), 0.25f).SetEase(Ease.OutQuad);
        }
    }

    #endregion

    #region MonoBehavior method
    void Start()
    {
        TurnSpikesOn();
    }
    #endregion

    #region Abstract method
    /// <summary>
    /// A hit lands only while the spikes are in, and it ends the spike cycle until the ball sleeps
    /// again.
    /// </summary>
    protected override void ExtraActionOnCollideWithPlayer()
    {
        if (!spikesOn)
        {
            if (spikesTween != null)
                spikesTween.Kill();
        }
    }

    protected override void ExtraReset()
    {
        if (spikesTween != null)
            spikesTween.Kill();

        spikesOn = false;
    }

    public override void SpawnCostume()
    {

    }

    public override void ExtraActionOnSleep()
    {
        TurnSpikesOn();
    }

    protected override void ExtraActionOnCollideWithOtherBall(GameObject other)
    {
        if (!spikesOn)
        {
            if (spikesTween != null)
                spikesTween.Kill();
        }
    }
    #endregion

    #region DG Tween Method
    void TurnSpikesOn()
    {
        if (spikesTween != null)
            spikesTween.Kill();

        transform.DOKill();
        transform.DORotate(new Vector3(0, transform.position.y, 0), 0.2f);

        // After a 1 s delay, each loop extends the spikes, keeps them out for 3 s, retracts them
        // and waits 2 s, so it repeats every 5 s. spikesOn clears and the ball unfreezes when
        // retraction starts, before the 0.25 s shrink finishes.
        spikesTween = DOTween.Sequence().SetDelay(1).SetLoops(-1)
         .AppendCallback(() =>
         {
             spikesOn = true;
             targetBallPhysicsInstance.FreezeAll();
         }).AppendCallback(() => TurnSpikes(true))
         .AppendInterval(3) // spikes on time
         .AppendCallback(() => TurnSpikes(false))
         .AppendCallback(() =>
         {
             spikesOn = false;
             targetBallPhysicsInstance.UnFreeze();

         })
         .AppendInterval(2);
    }
    #endregion
}
