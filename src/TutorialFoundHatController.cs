/*
 * Plays the found-hat tutorial as a chain of tweens. The overlay image fades to partial opacity,
 * then the character, the message and the shop button scale up one after another. Each step starts
 * from the completion callback of the step before it. All steps use unscaled time. Half a second
 * after the button appears, its animator is enabled and set to highlight it. Pressing the button
 * plays a tap sound, opens the shop and clears the highlight.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialFoundHatController : TutorialController
{
    public Transform cupiTransform;
    public Transform messageTextTransform;
    public Transform shopButtonTransform;
    public Animator shopButtonAnimator;
    public Image mainOverlay;

    void Awake()
    {
        // Zeroes only the alpha and keeps the image's colour, so the fade below starts from fully
        // transparent.
        Color currColor = mainOverlay.color;
        currColor.a = 0;
        mainOverlay.color = currColor;
        cupiTransform.localScale = Vector3.zero;
        shopButtonTransform.localScale = Vector3.zero;
        // Kept off until EnableShopButton, so the highlight animation cannot start before the
        // button has finished scaling in.
        shopButtonAnimator.enabled = false;
        AnimateTutorial();
    }

    void AnimateTutorial()
    {
        // The message is zeroed here rather than in Awake, but it still starts hidden before the
        // chain begins.
        messageTextTransform.localScale = Vector3.zero;
        // An alpha of 0.627 leaves the overlay about 63% opaque. The delays add up along the
        // chain: overlay done at 0.15s, character at 0.65–0.95s, message at 1.1–1.4s, button at
        // 1.55–1.75s.
        mainOverlay.DOFade(0.627f, 0.15f).SetUpdate(true).OnComplete(() =>
        {
            cupiTransform.DOScale(Vector3.one, 0.3f).SetUpdate(true).SetDelay(0.5f).SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    messageTextTransform.DOScale(Vector3.one, 0.3f).SetUpdate(true).SetDelay(0.15f)
                                         .SetEase(Ease.OutBack)
                                         .OnComplete(() =>
                                         {
                                             shopButtonTransform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack)
                                                                                           .SetDelay(0.15f)
                                                                                           .SetUpdate(true)
                                                                                           .OnComplete(() =>
                                                                                           {
                                                                                               // A half-second unscaled interval, so the highlight
                                                                                               // starts at about 2.25s.
                                                                                               DOTween.Sequence().AppendInterval(0.5f).AppendCallback(EnableShopButton).SetUpdate(true);
                                                                                           });
                                         });
                });
        });
    }

    void EnableShopButton()
    {
        shopButtonAnimator.enabled = true;
        shopButtonAnimator.SetBool("isHighlighted", true);
    }

    public void OnPressShopButton()
    {
        SoundManager.PlayTapSFX();
        GameManager.ShowShopMenu();
        // Only the highlight flag is cleared; the animator itself stays enabled.
        shopButtonAnimator.SetBool("isHighlighted", false);
    }
}
