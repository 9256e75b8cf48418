/*
 * A bomb ball that starts a countdown the first time the player or another target ball hits it
 * while visible, and reports it through the MissionTriggerBomb event. The countdown flashes its
 * emission and then explodes. The explosion registers each nearby target ball through CollideWith
 * and pushes it with a force whose power and radius are raised by GameManager's bonus percentages.
 * The bomb then hides itself, and a second later it removes itself from GameManager's check.
 * Costumes, face blinking and sleep actions are turned off for it.
 */
using UnityEngine;
using DG.Tweening;

public class TargetBallBomb : TargetBall
{
    public float bombRadius = 5.0f;
    public float bombPower = 7500.0f;
    public AudioClip explodeSFX;
    public ParticleSystem bombSparkFX;

    private Tween blinkingTween;
    private Tween cubeBlinkingTween;
    public GameObject explodeParticlePrefab;

    private float extraBombPower;
    private float extraBombRadius;
    /// <summary>
    /// Blocks a second countdown; cleared by ExtraReset.
    /// </summary>
    private bool triggered;

    void Start()
    {
        if (faceMaterial != null)
        {
            // IdleBlinkingFace is empty here, so the face is set once to its normal frame.
            faceMaterial.SetTextureOffset("_MainTex",normalOffset);
        }
    }

    protected override void ExtraReset()
    {
        // Reset cancels any countdown, fades the glow back to black and stops the sparks.
        if (blinkingTween != null)
        {
            blinkingTween.Kill(false);
        }
        Material newMat = GetComponent<MeshRenderer>().material;
        newMat.DOColor(Color.black, "_EmissionColor", 0.2f);
        triggered = false;
        bombSparkFX.Stop();
    }

	public override void IdleBlinkingFace(){}

    protected override void ExtraActionOnCollideWithPlayer()
    {
        if (!triggered && isVisible)
        {
            triggered = true;
			EventManager.TriggerEvent ("MissionTriggerBomb");
            StartBlinking();
        }
    }

	public override void ExtraActionOnSleep(){}

	public override void SpawnCostume(){}

    protected override void ExtraActionOnCollideWithOtherBall(GameObject other)
    {
        if (!triggered && isVisible)
        {
            triggered = true;
			EventManager.TriggerEvent ("MissionTriggerBomb");
            StartBlinking();
        }
    }

	/// <summary>
	/// Does nothing for a bomb; it leaves GameManager's list only through RemoveMe after the
	/// explosion.
	/// </summary>
	public override void RemoveMeFromCheck(){}

    private void ExplodeOnGround()
    {
        // For example, a power of 7500 with a 0.2 bonus gives 7500+0.2×7500=9000.
        extraBombPower = bombPower + GameManager.ExtraPercentageBombPower * bombPower;
        extraBombRadius = bombRadius + GameManager.ExtraPercentageBombRange * bombRadius;

        SoundManager.PlaySFXInArray(explodeSFX, this.transform.position, 1.0f);
        GameSingleton.VibrateHeavy();

        if (extraBombPower > 2000.0f)
        {
            GameManager.instance.cameraInstance.ShakeCameraForPositiveExperience(0.5f);
        }
        else
        {
            GameManager.instance.cameraInstance.ShakeCameraForPositiveExperience(0.35f);
        }

        Vector3 explosionPos = this.transform.position;
        // Collects targets and scales the force falloff with the enlarged radius.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, extraBombRadius);
        foreach (Collider hit in colliders)
        {
            if (hit.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    TargetBall ball = hit.GetComponent <TargetBall>();
                    // CollideWith runs first, so each ball is registered and marked hitByBomb
                    // before the force is applied.
                    ball.CollideWith(this.gameObject);
                    rb.AddExplosionForce(extraBombPower, explosionPos, extraBombRadius, 0.0f);
                }
            }
        }
        Invoke("RemoveMe",1.0f);
    }

    private void RemoveMe()
    {
        removeMeFromGMCheck = true;
        hasBeenAdded = false;
        GameManager.RemoveInactiveBalls();
    }

    private void StartBlinking()
    {
        bombSparkFX.Play();
        Material newMat = GetComponent<MeshRenderer>().material;
        // Ten loops of a 0.2 s white flash and a 0.2 s fade back, 4 s at normal speed. When they
        // finish the bomb spawns its particles, explodes and deactivates.
        blinkingTween = DOTween.Sequence()
            .SetLoops(10)
            .OnComplete(() =>
            {
                Instantiate(explodeParticlePrefab, this.transform.position, Quaternion.identity);
                ExplodeOnGround();
                this.gameObject.SetActive(false);
            })
            .Append(newMat.DOColor(Color.white, "_EmissionColor", 0.2f))
            .Append(newMat.DOColor(Color.black, "_EmissionColor", 0.2f));
        
        // The time scale rises from 1 to 3 over 0.2 s, covering 0.4 s of the sequence; the
        // remaining 3.6 s run at triple speed, so the countdown takes about 1.4 s.
        DOTween.To(()=> blinkingTween.timeScale, x=> blinkingTween.timeScale = x, 3.0f, 0.2f);
    }
}
