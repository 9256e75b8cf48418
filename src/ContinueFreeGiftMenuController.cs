/*
 * Offers to continue a run by watching an ad, by paying gems, or for free. Rejecting the offer or
 * a failed ad slides the menu away and restarts the game. Awake parks the menu 1000 units below
 * its place and AnimateMenuIn brings it back. A finished ad or a successful payment slides it out
 * without restarting and reports the continue to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Analytics;
using System.Collections.Generic;
using I2.Loc;

public class ContinueFreeGiftMenuController : MonoBehaviour {

	public Image overlay;
	public Text continueCostText;
	public FeedbackController feedbackInstance;
	public int gemCost;

	float hideYPos = 1000.0f;
	Vector2 originalPos;
	public RectTransform rectTransform;

	public AdLoadingController adLoadingInstance;

	void Awake() {		
		this.originalPos = rectTransform.anchoredPosition;
		rectTransform.anchoredPosition = new Vector2 (this.originalPos.x, this.originalPos.y - hideYPos);
	}

	public void OnPressRejectButton() {
		SoundManager.PlayCancelSFX ();

		AnimateMenuOutForRestart ();
	}

	void AnimateMenuOutForRestart(bool shouldRestart = true) {
		// With a restart, the overlay fades to fully opaque and RestartGame runs after the slide;
		// without one, the overlay fades out.
		float fadeValue = shouldRestart ? 1.0f : 0.0f;
		overlay.DOFade (fadeValue, 0.25f);
		rectTransform.DOAnchorPos (new Vector2(this.originalPos.x, this.originalPos.y - hideYPos), 0.25f).SetEase (Ease.InBack).OnComplete (delegate {
			if(shouldRestart) {
				GameManager.RestartGame();
			}
		});		
	}

	public void AnimateMenuIn() {
		// The cost text and the slide-in start when the overlay begins fading, 0.2 s after the
		// call.
		overlay.DOFade (0.627f, 0.2f).SetDelay(0.2f).OnStart(delegate {
			continueCostText.text = this.gemCost.ToString();
			rectTransform.DOAnchorPos (this.originalPos, 0.25f).SetEase (Ease.OutBack);
		});
	}

	public void OnPressWatchAdsToContinue() {
		SoundManager.PlayTapSFX ();
		if (Yodo1SdkManager.IsAdReady ()) {
			ShowRewardedVideo ();
		} else {			
			// When no ad is ready, one is fetched and the loading screen is handed
			// ShowRewardedVideo and ShowAdsNotReady as its callbacks.
			Yodo1SdkManager.FetchIncentivizeAds ();
			adLoadingInstance.gameObject.SetActive(true);
			adLoadingInstance.ActivateLoadingScreen (ShowRewardedVideo, ShowAdsNotReady);
		}	
	}

	void ShowAdsNotReady() {
		feedbackInstance.AnimateFeedbackText (LocalizationManager.GetTranslation ("Ads not ready. Please try again."));
	}

	void ShowRewardedVideo() {
		Yodo1SdkManager.ShowRewardedVideoWithCallBack (SuccessToContinue, FailToContinue);

		// Logged when the video is requested, before its outcome is known.
		var parameters = new Dictionary<string, object> ();
		parameters.Add ("totalGem", GameManager.Gem);
		parameters.Add ("thisGameCoins", GameManager.Coin);
		parameters.Add ("continueAmount", GameManager.ContinueAmount);
		Analytics.CustomEvent ("WatchAdsToContinueFreeGift", parameters);
	}

	public void OnPressFreeToContinue() {
		SoundManager.PlayTapSFX ();
		GameManager.SuccessContinue ();
	}

	void SuccessToContinue() {
		adLoadingInstance.gameObject.SetActive (false);
		AnimateMenuOutForRestart (false);
		GameManager.SuccessContinueFreeGift ();
	}

	void FailToContinue() {
		adLoadingInstance.gameObject.SetActive (false);
		AnimateMenuOutForRestart ();
	}

	public void OnPressPayCoinToContinue() {
		SoundManager.PlayTapSFX ();

		// ReduceGemBy's result decides the outcome; true takes the same path as a finished ad.
		if (GameManager.ReduceGemBy (gemCost)) {
			var parameters = new Dictionary<string, object> ();
			parameters.Add ("thisGameGem", GameManager.Gem);
			Analytics.CustomEvent ("PayGemContinueFreeGift", parameters);
			SuccessToContinue ();
		} else {
			feedbackInstance.AnimateFeedbackText (LocalizationManager.GetTranslation ("Not enough gems"));
		}
	}
}
