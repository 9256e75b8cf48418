using UnityEngine;
using DG.Tweening;

/// <summary>
/// The next-step panel of the result screen: shows only the first step in list order whose
/// ShouldShow is true, so a step that always shows (the tip) belongs last.
/// </summary>
public class NextStepManager : MonoBehaviour {

	public NextStep[] nextStepList;

	public void AnimateNextStep() {
		bool isShown = false;
		for (int i = 0; i < nextStepList.Length; i++) {
			// Once one step shows, the later ones are not asked.
			bool shouldShow = !isShown && nextStepList[i].ShouldShow();
			nextStepList[i].gameObject.SetActive(shouldShow);
			if (shouldShow) {
				isShown = true;
				Transform stepTransform = nextStepList[i].transform;
				stepTransform.DOKill();
				stepTransform.localScale = Vector3.zero;
				stepTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetDelay(0.25f);
			}
		}
	}

	public void HideNextStepsWithInitialDelay(float delay) {
		for (int i = 0; i < nextStepList.Length; i++) {
			GameObject step = nextStepList[i].gameObject;
			if (step.activeSelf) {
				step.transform.DOKill();
				step.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetDelay(delay).OnComplete(() => {
					step.SetActive(false);
				});
			}
		}
	}
}
