/*
 * Drives the shop-screen tutorial step chosen by a Tutorial.State: selling hats, upgrading hats
 * (with a notification prompt first, until it is answered), or a customer-order dialog.
 * ShowTutorialForState is the entry point. It hides the OK and shop menu buttons, activates the
 * step's objects and chains DOTween pop-ins that end by calling into the ShopMenuController on the
 * same object or the BackingOrderController. Button handlers then advance or hide the steps.
 * Whether the customer-order dialog has been seen is read from and saved to PlayerPrefsX under one
 * key.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialShopController : MonoBehaviour 
{
	public GameObject sellHatsTutorialObj;
	public Transform sellHatsMessage;
	public Transform finalMessage;

	public GameObject upgradeTapOnHatsObj;
	public Transform notificationMessage;
	public Transform upgradeTapOnHatsMessage;

	public GameObject overlayTutorialObject;
	public GameObject pressBackTutorialObject;

	public BackingOrderController backingOrderInstance;
	Tutorial.State tutorialState;
	bool shouldCheckTap;

	public Animator backButtonAnimator;

	public Transform okButtonTransform;

	public Transform[] cupiTransform;

	/// <summary>
	/// Held in memory only, never saved, unlike the customer-order flag.
	/// </summary>
	bool hasAskedNotificationMessage;
	public GameObject customerOrderTutorialObj;
	public CanvasGroup overlayImageCG;
	public Transform cupiHeadTransform;
	public Transform customerOrderFirstMessage;

	public CanvasGroup coinHUDCG;
	public CanvasGroup gemHUDCG;

	bool shouldCloseDialog;

	bool hasShownCustomerOrderTutorial;

	public GameObject shopMenuButton;

	public void ShowTutorialForState(Tutorial.State inputState)
	{
		// This is re-read on every call, so once CloseAllDialog has saved the flag, a Completed
		// state goes to the final branch instead of showing the dialog again.
		hasShownCustomerOrderTutorial = PlayerPrefsX.GetBool("CustomerOrderTutorial", false);

		tutorialState = inputState;

		// hide ok button
		okButtonTransform.gameObject.SetActive(false);

		// hide shop menu button
		shopMenuButton.gameObject.SetActive(false);

		Debug.Log("state is " + inputState);

		if (tutorialState == Tutorial.State.SellHatsTutorial)
		{
			sellHatsTutorialObj.SetActive(true);

			sellHatsMessage.gameObject.SetActive(true);
			sellHatsMessage.localScale = Vector3.zero;
			// The open-shop button is requested only after the 0.3 s message pop-in finishes,
			// passing a 0.7 s delay.
			sellHatsMessage.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() => 
			{
				// show shop menu button
				GetComponent<ShopMenuController>().ShowOpenShopButtonWithInitialDelay(0.7f);
			});

			finalMessage.gameObject.SetActive(false);


			backingOrderInstance.ShowOpenFloor();

			overlayTutorialObject.SetActive(true);
			upgradeTapOnHatsObj.SetActive(false);
		}
		
		else if (tutorialState == Tutorial.State.UpgradeHatsTutorial)
		{
			upgradeTapOnHatsObj.SetActive(true);

			backingOrderInstance.ShowNothing();

			// hasAskedNotificationMessage is set once the OK button of this prompt is pressed.
			if (!hasAskedNotificationMessage)
			{
				notificationMessage.gameObject.SetActive(true);
				notificationMessage.localScale = Vector3.zero;

				okButtonTransform.localScale = Vector3.zero;
				okButtonTransform.gameObject.SetActive(true);
				// The OK button's pop-in starts only when the message finishes, after 0.25 s of
				// delay and 0.3 s of scaling, so at 0.55 s.
				notificationMessage.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(() => 
				{
					// animate on button
					okButtonTransform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
				});
			}
			else
			{
				upgradeTapOnHatsMessage.gameObject.SetActive(true);
				upgradeTapOnHatsMessage.localScale = Vector3.zero;
				upgradeTapOnHatsMessage.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(() => 
				{
					backingOrderInstance.ShowHats();
					GetComponent<ShopMenuController>().GlowButtonWithDelay(0f);
				});
			}

			overlayTutorialObject.SetActive(true);
			sellHatsTutorialObj.SetActive(false);
		}
		
		else if (tutorialState == Tutorial.State.Completed && !hasShownCustomerOrderTutorial)
		{
			// If the mission tutorial is not done, nothing happens here and the component stays
			// enabled, so a later call can still show the dialog.
			if (GameManager.instance.missionManagerInstance.IsMissionTutorialCompleted())
			{
				StartShowingFirstDialog();
			}
		}
		else
		{
			// Hide upgraded and sell hats tutorial
			upgradeTapOnHatsObj.SetActive(false);
			// Reached for any other state, including Completed after the dialog was seen.
			sellHatsTutorialObj.SetActive(false);
			enabled = false;
		}
	}

	/// <summary>
	/// Reverses the dialog in order: the message shrinks, then the head, then the overlay fades.
	/// The seen flag is saved only when all three tweens have completed.
	/// </summary>
	public void CloseAllDialog()
	{
		// close customer order message
		customerOrderFirstMessage.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(() => 
		{
			// close cupi head
			cupiHeadTransform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
			{
				// fade out image effect
				overlayImageCG.DOFade(0f, 0.2f).OnComplete(() => 
				{
					// make it true
					hasShownCustomerOrderTutorial = true;
					PlayerPrefsX.SetBool("CustomerOrderTutorial", hasShownCustomerOrderTutorial);

					// do while closing image effect to show HUD first
					overlayImageCG.gameObject.SetActive(false);

					// show HUD
					coinHUDCG.DOFade(1f, 0.2f);
					gemHUDCG.DOFade(1f, 0.2f);

					customerOrderTutorialObj.SetActive(false);


					// after that, play again speech bubble glow
					GetComponent<ShopMenuController>().ShowCustomerOrderMenu();

					enabled = false;
				});
			});
		});
	}

	void StartShowingFirstDialog()
	{
		GetComponent<ShopMenuController>().DisableSpeechBubble();

		customerOrderTutorialObj.SetActive(true);

		// show over lay and animate
		overlayImageCG.gameObject.SetActive(true);

		// hide HUD
		coinHUDCG.alpha = 0f;
		gemHUDCG.alpha = 0f;

		// fade in image effect
		overlayImageCG.DOKill();
		// DOKill stops any running overlay fade, and a zero-length fade sets alpha to 0, so the
		// fade-in below always starts from transparent.
		overlayImageCG.DOFade(0f, 0f);
		customerOrderFirstMessage.localScale = Vector3.zero;
		cupiHeadTransform.localScale = Vector3.zero;
		// The overlay fades in over 0 to 0.5 s, the head pops from 1.0 to 1.3 s, and the message
		// pops from 1.45 to 1.75 s.
		overlayImageCG.DOFade(1f, 0.5f).OnComplete(() => 
		{
			// animate cupi head
			cupiHeadTransform.DOScale(Vector3.one, 0.3f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => 
			{
				// glow speech bubble
				GetComponent<ShopMenuController>().GlowSpeechBubble();
				// animate first message
				customerOrderFirstMessage.DOScale(Vector3.one, 0.3f).SetDelay(0.15f).SetEase(Ease.OutBack).OnComplete(() => 
				{
					// This is set only after the last pop-in has finished.
					shouldCloseDialog = true;
				});
			});
		});
	}


	void StartShowingSecondDialog()
	{
		customerOrderFirstMessage.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(() => 
		{
			shouldCloseDialog = true;
		});
	}

	/// <summary>
	/// The prompt is marked as answered first, so a later UpgradeHatsTutorial call goes straight to
	/// the tap-on-hats message. After the OK button shrinks, local notifications are refreshed and
	/// the same reveal runs as in the else branch of ShowTutorialForState.
	/// </summary>
	public void OnPressOkNotificationMessageButton()
	{
		SoundManager.PlayTapSFX();
		hasAskedNotificationMessage = true;

		// animate on message
		okButtonTransform.DOScale(Vector3.zero, 0.05f).OnComplete(() => 
		{
			notificationMessage.gameObject.SetActive(false);
			GameManager.instance.UpdateAllLocalNotification();

			upgradeTapOnHatsMessage.gameObject.SetActive(true);
			upgradeTapOnHatsMessage.localScale = Vector3.zero;
			upgradeTapOnHatsMessage.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(() => 
			{
				backingOrderInstance.ShowHats();
				GetComponent<ShopMenuController>().GlowButtonWithDelay(0f);
			});
			Invoke("AnimateTapHatMessage", 0.5f);
		});
	}

	void AnimateAskNotificationMessage()
	{
		
	}


	void AnimateTapHatMessage()
	{
	}

	void AnimateSellHatMessage()
	{
	}


	/// <summary>
	/// Hides the upgrade step and its overlay without changing tutorialState.
	/// </summary>
	public void OnShowingCostumePanel()
	{
		upgradeTapOnHatsObj.SetActive(false);
		overlayTutorialObject.SetActive(false);
	}

	public void PressedOpenShopButton()
	{
		overlayTutorialObject.SetActive(false);
		sellHatsMessage.gameObject.SetActive(false);
		finalMessage.gameObject.SetActive(false);
	}

	/// <summary>
	/// The Animator is switched off while the back button's scale is zeroed and tweened. It is
	/// switched back on, with the highlight, only after the message and the button have both popped
	/// in (0.3 s then 0.2 s).
	/// </summary>
	public void ShowPressBackTutorial()
	{
		pressBackTutorialObject.SetActive(true);
		backButtonAnimator.SetBool("isHighlighted", true);

		sellHatsTutorialObj.SetActive(true);
		finalMessage.gameObject.SetActive(true);

		// show it to back
		backButtonAnimator.enabled = false;
		backButtonAnimator.transform.localScale = Vector3.zero;
		finalMessage.localScale = Vector3.zero;
		finalMessage.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() => 
		{
			backButtonAnimator.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(() => 
			{
				backButtonAnimator.enabled = true;
				backButtonAnimator.SetBool("isHighlighted", true);
			});
		});
	}
}
