/*
 * Base behaviour for collectibles. A pickup spins while it is on camera. When the player or the
 * target ball touches it, it rises, spins, shrinks and then deactivates. Subclasses provide
 * ExtraActionWhenTaken, which runs at the end of that animation. ResetPickup and ResetCoin restore
 * the state for reuse, and isTaken stops a second contact from replaying the effect.
 */
using UnityEngine;
using DG.Tweening;

public abstract class PickupController : MonoBehaviour {

	public int value;

	bool isTaken;

	Vector3 originalLocalPosition;

	public bool isVisible;

	public AudioClip[] pickupSFX;

	protected BoxCollider myBoxCollider;

	void Awake() {
		// Cached for subclasses; ResetPickup then records the placed position as
		// originalLocalPosition.
		myBoxCollider = GetComponent<BoxCollider>();
		ResetPickup();
	}

	void OnTriggerEnter(Collider other) {

		if(other.gameObject.layer == CONSTANTS.LAYER_PLAYER || other.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL) {
			Taken();
		}

	}

	public void ResetPickup() {
		
		RotateCoinWithDelay(Random.Range(0, 0.5f));

		isTaken = false;
		GetComponent<Collider>().isTrigger = true;

		originalLocalPosition = transform.localPosition;
		enabled = false;
		transform.localScale = Vector3.one;
	}

	public void Taken() {
		if(isTaken) {
			return;
		}

		SoundManager.PlaySFXInArray(pickupSFX[Random.Range(0, pickupSFX.Length)], transform.position);

		isTaken = true;

		transform.DOBlendableMoveBy(new Vector3(0, 3, 0), 0.3f)
			.SetEase(Ease.OutQuint).OnStart(() => {
				isTaken = true;
			});

		transform.DOBlendableLocalRotateBy(new Vector3(0, 720, 0), 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuart);

		// The shrink starts at 0.2s and lasts 0.1s, so it ends together with the 0.3s rise and
		// spin.
		transform.DOScale(new Vector3(0, 0.5f, 0), 0.1f).SetDelay(0.2f)
			.OnComplete(() => {

				ExtraActionWhenTaken();

				gameObject.SetActive(false);
			});
	}

	protected abstract void ExtraActionWhenTaken();
	
	public void ShowUpWithDelay(float delay) {
		transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetDelay(delay);
	}

	public void RotateCoinWithDelay(float delay) {

		if(!isVisible) {
			return;
		}

		// Kills earlier tweens on this transform so that repeated calls do not stack spins.
		transform.DOKill();
		// One full turn every 3 seconds, repeating until OnBecameInvisible kills it.
		transform.DOBlendableLocalRotateBy(new Vector3(0, 360, 0), 3, RotateMode.LocalAxisAdd).SetDelay(delay)
			.SetEase(Ease.Linear)
				.SetLoops(-1, LoopType.Restart);
	}

	void OnBecameVisible() {
		isVisible = true;
		RotateCoinWithDelay(0);
	}

	void OnBecameInvisible() {
		isVisible = false;
		transform.DOKill();
	}

	public void ResetCoin() {
		transform.localScale = Vector3.one;
		transform.localPosition = originalLocalPosition;
		isTaken = false;
	}

}
