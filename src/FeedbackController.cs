/*
 * Flashes a feedback message by fading it in for 0.2 seconds, holding 1 second, then fading it out
 * over 0.5 seconds, all on unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FeedbackController : MonoBehaviour {

	CanvasGroup canvasGroup;

	RectTransform rectTransform;

	public Text feedbackText;

	float startingYPos;

	void Awake(){
		rectTransform = GetComponent<RectTransform>();
		canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;
		startingYPos = rectTransform.anchoredPosition.y;
	}

	public void AnimateFeedbackText(string message){
		// Killing the earlier tweens lets a new message restart from zero alpha, even
		// mid-animation.
		canvasGroup.DOKill();
		rectTransform.DOKill();

		feedbackText.text = message;

		canvasGroup.alpha = 0;
		Vector3 pos = rectTransform.anchoredPosition;
		pos.y = startingYPos;
		rectTransform.anchoredPosition = pos;
		canvasGroup.DOFade(1,0.2f).SetUpdate(true).OnComplete(()=>{
			canvasGroup.DOFade(0,0.5f).SetDelay(1).SetUpdate(true);
		});
	}
}
