/*
 * Makes a target ball raise a timed shield that freezes it in place while the shield is up.
 * TurnShieldOn starts two looping sequences of equal length. shieldTween scales the physical
 * shield, sets shieldOn, freezes and unfreezes the ball and plays sounds, while shieldFXTween
 * scales the visual effect in step with it. Collisions only stop the loops while the shield is
 * down. Leaving the screen retracts both parts and unfreezes the ball.
 */
using UnityEngine;
using DG.Tweening;

public class TargetBallShield : TargetBall
{

    #region Public variable
    public Transform shieldFX_Rb;
    public Transform shieldFX;
    Tween shieldTween;
    Tween shieldFXTween;
    public bool shieldOn;

    public AudioClip shieldOnSFX;
    public AudioClip shieldOffSFX;
    #endregion



    #region Abstract method
    /// <summary>
    /// A hit lands only while the shield is down. That hit ends the shield cycle, so the ball stays
    /// vulnerable until it sleeps.
    /// </summary>
    protected override void ExtraActionOnCollideWithPlayer()
    {
        if (!shieldOn)
        {
            if (shieldTween != null) shieldTween.Kill();
            if (shieldFXTween != null) shieldFXTween.Kill();

        }
    }

    protected override void ExtraActionOnCollideWithOtherBall(GameObject other)
    {
        if (!shieldOn)
        {
            if (shieldTween != null) shieldTween.Kill();
            if (shieldFXTween != null) shieldFXTween.Kill();

        }
    }

    protected override void ExtraActionWhenBecomeInvisible()
    {
        if (shieldTween != null) shieldTween.Kill();
        if (shieldFXTween != null) shieldFXTween.Kill();

        // Shrinks both shield parts back to rest size and then clears shieldOn and unfreezes the
        // ball, so an off-screen ball is never left frozen.
        shieldFX.DOScale(Vector3.one * 0.01f, 0.25f).SetEase(Ease.InBack);
        shieldFX_Rb.DOScale(Vector3.one, 0.25f).SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                shieldOn = false;
                targetBallPhysicsInstance.UnFreeze();
            });
    }

    protected override void ExtraActionWhenBecomeVisible()
    {
        TurnShieldOn();
    }

    public override void SpawnCostume()
    {

    }

    public override void ExtraActionOnSleep()
    {
        // While the shield is up, the running loop is left alone so its timing is not restarted.
        if (shieldOn) return;

        TurnShieldOn();
    }

    void TurnShieldOn()
    {
        if (shieldTween != null) shieldTween.Kill();

        transform.DOKill();
        transform.DORotate(new Vector3(0, transform.position.y, 0), 0.2f);
        // Zero-duration tweens snap both shield parts to their lowered sizes before the loop
        // begins.
        shieldFX_Rb.DOScale(Vector3.one, 0);
        shieldFX.DOScale(Vector3.one * 0.01f, 0);

        // After 1 s the shield freezes the ball and grows in 0.25 s, holds for 2.5 s, plays the
        // off sound, waits 0.5 s, shrinks in 0.25 s, unfreezes the ball, then waits 2 s. One cycle
        // therefore takes 5.5 s.
        shieldTween = DOTween.Sequence().SetDelay(1).SetLoops(-1).
             AppendCallback(() =>
             {
                 shieldOn = true;
                 targetBallPhysicsInstance.FreezeAll();
                 SoundManager.PlaySFXInArray(shieldOnSFX, transform.position);
             })
             .Append(shieldFX_Rb.DOScale(Vector3.one * 2, 0.25f)
             .SetEase(Ease.OutBack))
                 .AppendInterval(2.5f)
                 .AppendCallback(() => SoundManager.PlaySFXInArray(shieldOffSFX, transform.position))
                 .AppendInterval(0.5f)
             .Append(shieldFX_Rb.DOScale(Vector3.one, 0.25f)
             .SetEase(Ease.InBack))
             .AppendCallback(() =>
             {
                 shieldOn = false;
                 targetBallPhysicsInstance.UnFreeze();
             })
             .AppendInterval(2);


        if (shieldFXTween != null) shieldFXTween.Kill();

        // This cycle is 0.25 + 3 + 0.25 + 2 = 5.5 s with the same 1 s delay, so the effect stays
        // in step with the physical shield.
        shieldFXTween = DOTween.Sequence().SetDelay(1).SetLoops(-1).
            Append(shieldFX.DOScale(Vector3.one * 2, 0.25f)
            .SetEase(Ease.OutBack))
                .AppendInterval(3)
            .Append(shieldFX.DOScale(Vector3.one * 0.01f, 0.25f)
            .SetEase(Ease.InBack))
            .AppendInterval(2);
    }
    #endregion
}
