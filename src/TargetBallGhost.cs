/*
 * Makes a target ball blink once it is first struck by the player or by another ball, and vanish
 * in a puff when it comes to rest. The first hit sets the inherited hitByPlayer flag and starts an
 * endless emission loop that is kept in blinkingTween. Sleeping stops that loop, fades the
 * emission to black and then hides the ball, while ExtraReset only stops the loop and fades it
 * back.
 */
using UnityEngine;
using DG.Tweening;

public class TargetBallGhost : TargetBall
{
    Tween blinkingTween;

    public ParticleSystem puffParticlePrefab;

    #region Abstract method
    protected override void ExtraActionOnCollideWithPlayer()
    {
        // hitByPlayer latches, so later hits neither restart the blink nor stack a second looping
        // sequence.
        if (!hitByPlayer)
        {
            hitByPlayer = true;
            StartBlinking();
        }
    }

    protected override void ExtraReset()
    {
        if (blinkingTween != null)
            blinkingTween.Kill();

        Material material = GetComponent<MeshRenderer>().material;
        material.DOColor(Color.black, "_EmissionColor", 0.2f);
    }

    protected override void ExtraActionOnCollideWithOtherBall(GameObject other)
    {
        if (!hitByPlayer)
        {
            hitByPlayer = true;
            StartBlinking();
        }
    }

    public override void SpawnCostume()
    {

    }

    public override void ExtraActionOnSleep()
    {
        blinkingTween.Kill();

        // The puff spawns and the object deactivates only after the 0.2 s fade completes, so the
        // ball visibly dims before it disappears.
        GetComponent<MeshRenderer>().material.DOColor(Color.black, "_EmissionColor", 0.2f).OnComplete(() =>
        {
            Instantiate(puffParticlePrefab, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        });
    }
    #endregion

    #region DG Tween Methods
    void StartBlinking()
    {
        Material material = GetComponent<MeshRenderer>().material;

        // Each blink fades the emission to white and back to black in 0.2 s each, so one cycle
        // takes 0.4 s. SetLoops(-1) repeats it until the stored tween is killed.
        blinkingTween = DOTween.Sequence().SetLoops(-1).
            Append(material.DOColor(Color.white, "_EmissionColor", 0.2f)).
            Append(material.DOColor(Color.black, "_EmissionColor", 0.2f));
    }
    #endregion
}
