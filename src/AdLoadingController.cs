using System;
using UnityEngine;

/// <summary>
/// The loading screen shown while a rewarded ad is fetched. It waits up to maxWaitTime seconds of
/// real time for the ad, then hides and calls onReady, or onNotReady if none came.
/// </summary>
public class AdLoadingController : MonoBehaviour {

	public float maxWaitTime = 3f;

	Action onReady;
	Action onNotReady;
	float timeWaited;
	bool isLoading;

	/// <summary>
	/// The caller activates the screen first; Update runs only while it is active.
	/// </summary>
	public void ActivateLoadingScreen(Action onReady, Action onNotReady) {
		this.onReady = onReady;
		this.onNotReady = onNotReady;
		timeWaited = 0;
		isLoading = true;
	}

	void Update() {
		if (!isLoading) {
			return;
		}

		// Unscaled, so the wait also ends while the game is paused or slowed.
		timeWaited += Time.unscaledDeltaTime;
		if (Yodo1SdkManager.IsAdReady()) {
			Finish(onReady);
		} else if (timeWaited >= maxWaitTime) {
			Finish(onNotReady);
		}
	}

	void Finish(Action callback) {
		isLoading = false;
		gameObject.SetActive(false);
		callback();
	}
}
