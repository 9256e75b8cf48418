using UnityEngine;
using DG.Tweening;

/// <summary>
/// A capsule. On the special table it is a ball to shoot at: the player's ball hitting it opens the
/// capsule page. On that page the same prefab idles until tapped, then opens.
/// </summary>
public class CapsuleController : MonoBehaviour {

	public Capsule.Type capsuleType;

	bool isOnUnlockPage;

	/// <summary>
	/// The page copy is held still and no longer acts as a table capsule.
	/// </summary>
	public void SetUpForUnlockPage() {
		isOnUnlockPage = true;
		Rigidbody rb = GetComponent<Rigidbody>();
		if (rb != null) {
			rb.isKinematic = true;
			rb.useGravity = false;
		}
	}

	public void Idle() {
		transform.DOBlendableLocalRotateBy(new Vector3(0, 360, 0), 4f, RotateMode.LocalAxisAdd)
			.SetEase(Ease.Linear)
			.SetLoops(-1, LoopType.Restart);
	}

	/// <summary>
	/// Stops the idle spin; the page tweens the capsule away after this call.
	/// </summary>
	public void Open() {
		transform.DOKill();
		SoundManager.PlaySFXInArray(SoundManager.instance.openCapsuleSFX, transform.position);
		transform.DOShakeRotation(0.5f, 30f, 20, 90);
	}

	/// <summary>
	/// One capsule page per free-gift round: a capsule hit after that stays on the table. An opened
	/// one leaves it, which is why SpecialTableController skips destroyed capsules.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		if (isOnUnlockPage || other.gameObject.layer != CONSTANTS.LAYER_PLAYER || !GameManager.CanShowUnlockCapsulePage()) {
			return;
		}
		GameManager.ShowUnlockCapsulePage(capsuleType);
		Destroy(gameObject);
	}
}
