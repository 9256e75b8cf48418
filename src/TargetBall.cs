/*
 * A target ball whose physics and face blinking run only while a camera sees it, after its first
 * hit. Collisions with the player or other target balls register it once with GameManager and
 * start sleep checking after a delay. Each collision also plays a hit sound chosen by impact
 * strength. A ball may carry a costume, which blinks and sparkles until that costume is unlocked,
 * tracked through the CostumeUnlock event. Virtual hooks let subclasses add behaviour on reset,
 * visibility, collisions and sleep. ResetTargetBall returns the ball to a static, unregistered
 * state.
 */
using UnityEngine;
using DG.Tweening;

public class TargetBall : MonoBehaviour
{
	public int score;
	public bool counted { get; set;}
	public bool hitByBomb { get; set;}
	public Ball.Type ballType;
	public bool hasBeenAdded;
	protected bool hitByPlayer;
	public CostumeInfo costumeInfo { get; set;}
	private GameObject sparkleFX;

	/// <summary>
	/// Bounds in seconds for the pause between blinks, drawn once per blink sequence.
	/// </summary>
	public float minRandomBlink = 2;
	public float maxRandomBlink = 3;
	public bool isVisible;
	public Vector2 normalOffset;
	public Vector2 blinkOffset;
	protected Material faceMaterial;
	public MeshRenderer faceRenderer;

	/// <summary>
	/// Set just before GameManager.RemoveInactiveBalls is called, and cleared on reset.
	/// </summary>
	public bool removeMeFromGMCheck;
	public TargetBallPhysicsController targetBallPhysicsInstance;

	private Sequence blinkSequence;

	void Awake()
	{
		// Physics stays off until the ball is first seen.
		targetBallPhysicsInstance.enabled = false;

		if(faceRenderer != null)
		{
			// Renderer.materials returns this renderer's own material instances, so offset changes
			// affect only this ball.
			faceMaterial = faceRenderer.materials [0];
		}
	}

	protected virtual void ExtraActionWhenBecomeVisible(){}
	protected virtual void ExtraActionWhenBecomeInvisible(){}

	void OnBecameVisible()
	{
		isVisible = true;
		IdleBlinkingFace();
		targetBallPhysicsInstance.enabled = true;
		targetBallPhysicsInstance.AllowGravityImpact();

		ExtraActionWhenBecomeVisible();
	}

	void OnBecameInvisible()
	{
		isVisible = false;
		if(blinkSequence != null)
		{
			blinkSequence.Kill(false);
			faceMaterial.SetTextureOffset("_MainTex", normalOffset);
		}

		// A ball already registered after a hit keeps its physics on when off-screen.
		if(!hasBeenAdded)
		{
			targetBallPhysicsInstance.enabled = false;
		}

		ExtraActionWhenBecomeInvisible();
	}

	public virtual void IdleBlinkingFace()
	{
		// A ball without a face (see Awake) has nothing to blink.
		if (faceMaterial == null)
		{
			return;
		}
		// Each loop swaps to the blink frame instantly, waits 0.1 s, swaps back, waits 0.1 s and
		// then pauses, about 2–3 s with the defaults.
		blinkSequence = DOTween.Sequence().SetLoops(-1)
			.Append(faceMaterial.DOOffset(blinkOffset, "_MainTex", 0))
			.AppendInterval(0.1f)
			.Append(faceMaterial.DOOffset(normalOffset, "_MainTex", 0))
			.AppendInterval(0.1f)
			.AppendInterval(Random.Range(minRandomBlink, maxRandomBlink));
	}

	protected virtual void ExtraReset(){}

	public void ResetTargetBall()
	{
		// Stops listening before the costume is destroyed, so CheckIfCostumeUnlocked no longer
		// runs for it.
		if(costumeInfo != null)
		{
			EventManager.StopListening ("CostumeUnlock", CheckIfCostumeUnlocked);
			Destroy(costumeInfo.gameObject);
		}

		if(sparkleFX != null)
		{
			Destroy(sparkleFX.gameObject);
		}

		hasBeenAdded = false;
		counted = false;
		targetBallPhysicsInstance.startCheckingSleep = false;
		targetBallPhysicsInstance.enabled = false;
		hitByPlayer = false;
        removeMeFromGMCheck = false;
        hitByBomb = false;
		// ExtraReset runs before MakeBallStatic, so subclasses clear their own state first.
		ExtraReset();
        targetBallPhysicsInstance.MakeBallStatic();
	}

	public virtual void SpawnCostume()
	{
		// Balls nearer than the first tier's distance get no costume.
		if (this.transform.position.z < CostumeManager.instance.distanceRequirementForTier[0]) 
		{
			return;
		}

		EventManager.StartListening ("CostumeUnlock", CheckIfCostumeUnlocked);

		// use tutorial cos
        if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState < Tutorial.State.SellHatsTutorial)
        {
			// The costume is drawn as if the ball were 300 further along, and its z is recorded
			// for the tutorial.
			costumeInfo = Instantiate(CostumeManager.GetRandomCostumeForEnemyWithDistance(this.transform.position.z + 300), this.transform).GetComponent<CostumeInfo>();
			GameManager.SetZPosOfCostumeForTutorial(this.transform.position.z);
        }
        else
        {
			costumeInfo = Instantiate(CostumeManager.GetRandomCostumeForEnemyWithDistance(this.transform.position.z), this.transform).GetComponent<CostumeInfo>();
        }

		// A costume that is still locked blinks and gets a sparkle until CheckIfCostumeUnlocked
		// sees it unlocked.
		if (!CostumeManager.IsCostumeUnlocked (costumeInfo.costumeID)) 
		{
			costumeInfo.BlinkCostumeForAttention ();
			sparkleFX = Instantiate(GameManager.instance.courseManagerInstance.sparkleParticlePrefab, this.transform);
		}
			
		CostumeManager.IncreaseNumberOfCostumeSpawn ();
	}

	void CheckIfCostumeUnlocked()
	{
		if (CostumeManager.IsCostumeUnlocked (costumeInfo.costumeID)) 
		{
			costumeInfo.StopBlinkingCostume ();

			if (sparkleFX != null) 
			{
				sparkleFX.GetComponent<ParticleSystem> ().Stop ();
			}
		}
	}

	void Wobble()
	{
		// Three tweens timed by delays: up to 1.2 by 0.05 s, down to 0.9 by 0.15 s, back to 1 at
		// 0.2 s.
		this.transform.DOScale(Vector3.one*1.2f, 0.05f);
		this.transform.DOScale(Vector3.one*0.9f, 0.1f).SetDelay(0.05f);
		this.transform.DOScale(Vector3.one, 0.05f).SetDelay(0.15f);
	}

	public virtual void RemoveMeFromCheck()
	{
		removeMeFromGMCheck = true;
		hasBeenAdded = false; // player can hit this ball again
		GameManager.RemoveInactiveBalls();
	}

	public virtual void ExtraActionWhenDroppedIntoHole(){}
	public virtual void ExtraActionOnSleep(){}
	protected virtual void ExtraActionOnCollideWithPlayer(){}
	protected virtual void ExtraActionOnCollideWithOtherBall(GameObject other){}

	public void StartCheckingSleepWithDelay(float delay)
	{
		// Invoke finds StartCheckingSleep by its name as a string, so the method must keep that
		// name. Each collision schedules another call.
		Invoke("StartCheckingSleep", delay);
	}

	private void StartCheckingSleep()
	{
		targetBallPhysicsInstance.startCheckingSleep = true;
	}

	protected virtual void PlayHitSound(float magnitude)
	{
		// For example, a magnitude of 20 uses set 1 and 10 uses set 2; exactly 5 or less uses set
		// 3.
		if (magnitude > 15.0f) 
		{
			SoundManager.PlaySFXInArray (SoundManager.BallHitSFX1, this.transform.position, 1.0f);
		} 
		else if (magnitude > 5)
		{
			SoundManager.PlaySFXInArray  (SoundManager.BallHitSFX2, this.transform.position, 1.0f);
		} 
		else
		{
			SoundManager.PlaySFXInArray  (SoundManager.BallHitSFX3, this.transform.position, 1.0f);
		}
	}

	public void CollideWith(GameObject other)
	{
		// Collisions while off-screen are ignored entirely.
		if (!isVisible) 
		{
			return;
		}

		if(other.gameObject.layer == CONSTANTS.LAYER_PLAYER || other.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL)
		{
			StartCheckingSleepWithDelay (1.0f);
			// hasBeenAdded keeps repeated hits from registering the ball twice.
			if (!hasBeenAdded) 
			{
				hasBeenAdded = true;
				GameManager.AddTargetBallToCheck (this);
			}

			if(other.gameObject.layer == CONSTANTS.LAYER_PLAYER)
			{
				ExtraActionOnCollideWithPlayer();
				PlayHitSound(targetBallPhysicsInstance.GetMagnitude());
				hitByPlayer = true;
			}
			if(other.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL)
			{
				// The bomb's explosion also comes here, colliding each ball it throws with the bomb.
				hitByBomb |= other.GetComponent<TargetBallBomb>() != null;
				PlayHitSound(targetBallPhysicsInstance.GetMagnitude());
				ExtraActionOnCollideWithOtherBall(other.gameObject);
			}
            GameSingleton.VibrateLight();
		}
	}
}
