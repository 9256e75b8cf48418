using UnityEngine;

/// <summary>
/// A pocket on a table. A target ball that drops in is counted once: it scores with the combo,
/// earns a shot back, fires the drop events and leaves play.
/// </summary>
public class HoleController : MonoBehaviour
{
	[HideInInspector] public TableGroupManager tableGroupManager;
	public bool isDoubleLife { get; private set; }

	private GameObject doubleLifeParticle;

	public void SpawnDoubleLife()
	{
		isDoubleLife = true;
		// The glow stays on the hole until a ball drops in.
		doubleLifeParticle = Instantiate(GameManager.instance.courseManagerInstance.doubleLifeParticlePrefab, this.transform);
	}

	protected virtual void ExtraCheckForSpecialEventTable(TargetBall targetBall){}

	void OnTriggerEnter(Collider other)
	{
		// Layer 8 is the player and layer 9 the target balls; the player only falls through and
		// the kill zone below ends the run.
		if (other.gameObject.layer == CONSTANTS.LAYER_PLAYER)
		{
			GameManager.PlayerDropped();
			return;
		}
		if (other.gameObject.layer != CONSTANTS.LAYER_TARGET_BALL)
		{
			return;
		}

		TargetBall targetBall = other.GetComponent<TargetBall>();
		// counted is cleared only when the pool resets the ball, so a ball scores once.
		if (targetBall.counted)
		{
			return;
		}
		targetBall.counted = true;

		SoundManager.PlaySFXInArray(SoundManager.PocketHitSFX, this.transform.position);
		GameManager.ExtraScore(targetBall.score, this.transform.position, Color.white);
		tableGroupManager.HoopPerfect(this.transform.position, System.Array.IndexOf(tableGroupManager.holeList, this));

		EventManager.TriggerEvent(CONSTANTS.M_DROP_BALL_TOTAL);
		if (targetBall.hitByBomb)
		{
			EventManager.TriggerEvent(CONSTANTS.M_DROP_BALL_USING_BOMB);
		}
		EventManager.TriggerBallEvent(CONSTANTS.M_DROP_SPECIFIC_BALL_TOTAL, targetBall.ballType);

		// Every sunk ball gives a shot back; the glowing hole doubles it once, then goes back to
		// normal.
		int lifeAmount = 1;
		if (isDoubleLife)
		{
			lifeAmount = 2;
			isDoubleLife = false;
			Destroy(doubleLifeParticle);
			EventManager.TriggerEvent(CONSTANTS.M_DROP_BALL_GLOWING_HOLE);
		}
		GameManager.ExtraLife(lifeAmount);
		GameManager.instance.canvasMgrInstance.ShowExtraLife(lifeAmount, this.transform.position, 0f);

		targetBall.ExtraActionWhenDroppedIntoHole();
		ExtraCheckForSpecialEventTable(targetBall);

		// The hat riding the ball goes into stock; a new hat opens its unlock page.
		if (targetBall.costumeInfo != null)
		{
			CostumeManager.IncreaseCostumeStock(targetBall.costumeInfo);
		}

		// Leaves play as at the kill zone: out of the game over check, then back to the pool.
		targetBall.removeMeFromGMCheck = true;
		GameManager.RemoveInactiveBalls();
		targetBall.gameObject.SetActive(false);
	}
}
