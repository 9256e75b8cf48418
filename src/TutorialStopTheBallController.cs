/*
 * Runs a two-page gameplay tutorial: drag-and-release on page 0 and tap-to-stop on page 1. Each
 * page is revealed by a chain of DOTween scales and fades that ends by popping in a button. Awake
 * hides the animated elements, activates page 0 and starts the first chain. OnPressNextButton
 * swaps to page 1 and starts the second chain. OnPressOKButton fades the panel, reports completion
 * and starts play; tutorialHolder needs at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialStopTheBallController : MonoBehaviour 
{
	public GameObject[] tutorialHolder;
	public Image mainOverlay;

	public Transform cupiTransform;
	public Transform okButtonTransform;

	public Transform welcomeMessageTextTransform;

	public Transform dragAndReleaseTextTransform;
	public CanvasGroup dragAndReleaseAnimCG;

	public Transform gotItButtonTransform;
	public Transform tapToStopBallMessageTextTransform;
	public CanvasGroup tapToStopBallAnimCG;

	// texts
	public string[] messages;

	void Awake()
	{
		// initialize
		cupiTransform.localScale = Vector3.zero;
		okButtonTransform.localScale = Vector3.zero;
		dragAndReleaseAnimCG.alpha = 0f;

		// initialize next button
		gotItButtonTransform.localScale = Vector3.zero;

		// initialize tap to stop ball
		tapToStopBallAnimCG.alpha = 0f;


		tutorialHolder[0].SetActive(true);
		tutorialHolder[1].SetActive(false);

		AnimateFirstTutorial();
	}

	void AnimateFirstTutorial()
	{
		welcomeMessageTextTransform.localScale = Vector3.zero;
		dragAndReleaseTextTransform.localScale = Vector3.zero;
		tapToStopBallMessageTextTransform.localScale = Vector3.zero;

		// animate cupi
		cupiTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => 
		{
			// animate welcome message first
			welcomeMessageTextTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.15f).SetEase(Ease.OutBack).OnComplete(() => 
			{
				// animate drag and release anim
				dragAndReleaseAnimCG.DOFade(1f, 0.15f).OnComplete(() =>
				{
					dragAndReleaseAnimCG.GetComponent<Animator>().Play("tutorialPullAndRelease");

					// animate tutorial text message
					dragAndReleaseTextTransform.DOScale(Vector3.one, 0.3f).SetDelay(1.2f).SetEase(Ease.OutBack).OnComplete(() => 
					{
						okButtonTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.15f).SetEase(Ease.OutBack);
					});
				});
			});
		});
	}

	void AnimateSecondTutorial()
	{
		// animate tap to stop ball
		tapToStopBallAnimCG.DOFade(1f, 0.15f).SetDelay(0.5f).OnComplete(() =>
		{
			// The animation starts once the fade-in ends, 0.65 s after this method is called. Its
			// caption pops in 1.2 s later, and the got-it button 0.15 s after that.
			tapToStopBallAnimCG.GetComponent<Animator>().Play("tutorialTapToStop");

			// animate tutorial message tap to stop ball
			tapToStopBallMessageTextTransform.DOScale(Vector3.one, 0.3f).SetDelay(1.2f).SetEase(Ease.OutBack).OnComplete(() => 
			{
				// animate got it button!
				gotItButtonTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.15f).SetEase(Ease.OutBack);
			});
		});
	}

	public void OnPressNextButton()
	{
		SoundManager.PlayTapSFX();

		tutorialHolder[1].SetActive(true);
		tutorialHolder[0].SetActive(false);

		AnimateSecondTutorial();
	}

	public void OnPressOKButton()
	{
		SoundManager.PlayTapSFX();

		// Completion is reported and play starts only when the 0.1 s fade finishes, and the panel
		// is deactivated last.
		GetComponent<CanvasGroup>().DOFade(0f, 0.1f).OnComplete(() => 
		{
			GameManager.instance.firstTimeFlowManagerInstance.CompletedGameplayMechanicTutorial();
			GameManager.PlayImmediately();
			gameObject.SetActive(false);
		});
	}
}
