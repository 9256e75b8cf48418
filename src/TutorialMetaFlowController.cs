/*
 * Reveals six tutorial objects one after another with pop-in scale tweens, then closes the panel
 * when the player confirms. Awake zeroes the scale of every assigned transform before starting the
 * chain, so each object stays hidden until its own tween runs; the chain reads indexes 0 to 5, so
 * at least six must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialMetaFlowController : MonoBehaviour
{
	public Transform[] tutorialObjectTransforms;

	void Awake()
	{
		// initialize tutorial object transforms to zero scale
		for (int i = 0; i < tutorialObjectTransforms.Length; i++)
		{
			tutorialObjectTransforms[i].localScale = Vector3.zero;
		}

		AnimateFirstTutorial();
	}

	public void OnPressLetsGoButton()
	{
		SoundManager.PlayTapSFX();
		// Completion is reported before the panel is deactivated.
		GameManager.CompletedMetaFlowTutorial();
		gameObject.SetActive(false);
	}


	public void AnimateFirstTutorial()
	{
		float delayForMiddleObject = 1f;
		float delayBetweenEachObjects = 0.55f;
		float delayForAfterArrow = 0.15f;

		// animate all object and delay by delayBetweenEachObjects
		tutorialObjectTransforms[0].DOScale(Vector3.one, 0.25f).SetDelay(delayForMiddleObject).SetEase(Ease.OutBack).OnComplete(() => 
		{
			tutorialObjectTransforms[1].DOScale(Vector3.one, 0.25f).SetDelay(delayBetweenEachObjects).SetEase(Ease.OutBack).OnComplete(() => 
			{
				tutorialObjectTransforms[2].DOScale(Vector3.one, 0.25f).SetDelay(delayForAfterArrow).SetEase(Ease.OutBack).OnComplete(() => 
				{
					tutorialObjectTransforms[3].DOScale(Vector3.one, 0.25f).SetDelay(delayBetweenEachObjects).SetEase(Ease.OutBack).OnComplete(() => 
					{
						tutorialObjectTransforms[4].DOScale(Vector3.one, 0.25f).SetDelay(delayForAfterArrow).SetEase(Ease.OutBack).OnComplete(() => 
						{
							tutorialObjectTransforms[5].DOScale(Vector3.one, 0.25f).SetDelay(delayBetweenEachObjects).SetEase(Ease.OutBack);
						});
					});
				});
			});
		});
	}

}
