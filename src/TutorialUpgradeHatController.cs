/*
 * Steps the costume screen through three tutorial stages: upgrading hats, equipping hats, and a
 * final prompt to press back. Each Show or Pressed method switches which tutorial objects and
 * overlays are active and pops in that stage's message after 0.5 s. Some then call the
 * UpgradeCostumeController on the same object to reveal the control for the next action.
 * PressedBackButton hides every stage. The two overlay methods fade CanvasGroups around the
 * upgrade sequence: out before it, and back in for the equip stage after it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialUpgradeHatController : MonoBehaviour 
{
	public GameObject upgradeHatsTutorialObject;
	public GameObject upgradeHatsOverlayObject;
	public Transform upgradeHatsMessageTextTransform;

	public GameObject equipHatsTutorialObject;
	public GameObject equipHatsOverlayObject;
	public Transform equipHatsTextTransform;

	public GameObject finalTutorialToPressBackObject;
	public Transform finalMessageTextTransform;

	Tutorial.State tutorialState;

	public Animator equipButtonAnimator;
	public Animator upgradeButtonAnimator;
	public Animator backButtonAnimator;

	/// <summary>
	/// All three message scales are zeroed here, so the later stages also start hidden. The upgrade
	/// button is revealed only after the 0.5 s delay plus the 0.3 s pop-in, at 0.8 s.
	/// </summary>
	public void ShowUpgradeTutorial()
	{
		upgradeHatsMessageTextTransform.localScale = Vector3.zero;
		equipHatsTextTransform.localScale = Vector3.zero;
		finalMessageTextTransform.localScale = Vector3.zero;

		upgradeHatsTutorialObject.SetActive(true);
		upgradeHatsOverlayObject.SetActive(true);

		upgradeHatsMessageTextTransform.gameObject.SetActive(true);
		upgradeHatsMessageTextTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => 
		{
			GetComponent<UpgradeCostumeController>().ShowUpgradeButton();
		});
	}

	public void ShowEquipHatsTutorial()
	{
		upgradeHatsTutorialObject.SetActive(false);
		upgradeHatsOverlayObject.SetActive(false);
		upgradeHatsMessageTextTransform.gameObject.SetActive(false);

		equipHatsTutorialObject.SetActive(true);
		equipHatsOverlayObject.SetActive(true);

		equipHatsTextTransform.localScale = Vector3.zero;
		equipHatsTextTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => 
		{
			GetComponent<UpgradeCostumeController>().ShowEquipHolder();
		});
	}

	/// <summary>
	/// Clears the highlight that PressedEquipButton sets and deactivates every tutorial object,
	/// including ones already hidden.
	/// </summary>
	public void PressedBackButton()
	{
		finalTutorialToPressBackObject.SetActive(false);
		backButtonAnimator.SetBool("isHighlighted", false);

		upgradeHatsTutorialObject.SetActive(false);
		upgradeHatsMessageTextTransform.gameObject.SetActive(false);
		upgradeHatsOverlayObject.SetActive(false);

		equipHatsTutorialObject.SetActive(false);
		equipHatsOverlayObject.SetActive(false);

		finalMessageTextTransform.gameObject.SetActive(false);
	}

	public void PressedEquipButton()
	{
		// enable it to back
		finalTutorialToPressBackObject.SetActive(true);

		upgradeHatsTutorialObject.SetActive(true);
		// Alpha is reset to 1 because HideOverlaysToShowUpgradeSequence fades this CanvasGroup to
		// 0, and that alpha persists after the object is reactivated.
		upgradeHatsTutorialObject.GetComponent<CanvasGroup>().alpha = 1f;
		upgradeHatsMessageTextTransform.gameObject.SetActive(false);
		upgradeHatsOverlayObject.SetActive(false);

		equipHatsTutorialObject.SetActive(false);
		equipHatsOverlayObject.SetActive(false);

		finalMessageTextTransform.gameObject.SetActive(true);


		// The back button is hidden with its Animator off. The message pops in from 0.5 to 0.8 s
		// and the button from 0.8 to 1.0 s, after which the Animator resumes with the highlight.
		backButtonAnimator.enabled = false;
		backButtonAnimator.transform.localScale = Vector3.zero;
		finalMessageTextTransform.localScale = Vector3.zero;
		finalMessageTextTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => 
		{
			backButtonAnimator.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(() => 
			{
				backButtonAnimator.enabled = true;
				backButtonAnimator.SetBool("isHighlighted", true);
			});
		});
	}

	public void HideOverlaysToShowUpgradeSequence()
	{
		// fade out overlays
		upgradeHatsOverlayObject.GetComponent<CanvasGroup>().DOFade(0f, 0.2f);
		upgradeHatsTutorialObject.GetComponent<CanvasGroup>().DOFade(0f, 0.2f);
	}

	public void ShowOverlaysAfterUpgradeSequence()
	{
		// make it dim again
		equipHatsTutorialObject.GetComponent<CanvasGroup>().alpha = 0f;
		equipHatsOverlayObject.GetComponent<CanvasGroup>().alpha = 0f;

		equipHatsTutorialObject.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
		equipHatsOverlayObject.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
	}
}
