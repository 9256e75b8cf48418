/*
 * Drives a two-panel tutorial about the game objective. Awake shows the first panel, hides all
 * pop-in elements and runs a chain of unscaled tweens. The chain fades the overlay, then shows the
 * first character, a message, the shots display, a second message and an OK button in turn.
 * OnPressNextButton swaps to the second panel and runs a shorter chain: the second character, a
 * message, then a hat icon and a got-it button together. OnPressOKButton fades the whole canvas
 * group out, reports completion to the first-time flow manager and deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialGameObjectiveController : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the first panel and index 1 the second; both are accessed directly, so the array
    /// needs at least two entries.
    /// </summary>
    public GameObject[] tutorialHolder;
    public Transform okButtonTransform;
    public Transform gotItButtonTransform;
    public Image mainOverlay;
    public Transform cupi1Transform;
    public Transform cupi2Transform;
    public Transform firstMessageTextTransform;
    public Transform firstMessageSinkBallsTextTransform;
    public Transform shotsTransform;
    public Transform secondMessageTextTransform;
    /// <summary>
    /// Only element 0 is ever animated.
    /// </summary>
    public Transform[] hatUITransform;

    void Awake()
    {
        Color currColor = mainOverlay.color;
        currColor.a = 0;
        mainOverlay.color = currColor;
        tutorialHolder[0].SetActive(true);
        tutorialHolder[1].SetActive(false);
        // Everything that scales in starts at zero here. The message texts are zeroed instead at
        // the start of AnimateFirstTutorial.
        cupi1Transform.localScale = Vector3.zero;
        cupi2Transform.localScale = Vector3.zero;
        shotsTransform.localScale = Vector3.zero;
        okButtonTransform.localScale = Vector3.zero;
        gotItButtonTransform.localScale = Vector3.zero;
        AnimateFirstTutorial();
    }

    void AnimateFirstTutorial()
    {
        firstMessageTextTransform.localScale = Vector3.zero;
        firstMessageSinkBallsTextTransform.localScale = Vector3.zero;
        secondMessageTextTransform.localScale = Vector3.zero;
        // Each step starts in the previous tween's OnComplete, so delays accumulate: overlay done
        // at 0.15s, first character at 0.4–0.7s, message at 0.85–1.15s, shots at 1.65–1.85s,
        // sink-balls text at 2.35–2.65s, OK button at 2.8–3.0s.
        mainOverlay.DOFade(0.627f, 0.15f).SetUpdate(true).OnComplete(() =>
        {
            cupi1Transform.DOScale(Vector3.one, 0.3f).SetUpdate(true).SetDelay(0.25f).SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    firstMessageTextTransform.DOScale(Vector3.one, 0.3f).SetUpdate(true).SetDelay(0.15f)
                                           .SetEase(Ease.OutBack)
                                           .OnComplete(() =>
                                           {
                                               shotsTransform.DOScale(Vector3.one, 0.2f).SetDelay(0.5f)
                                                                                        .SetEase(Ease.OutBack)
                                                                                        .SetUpdate(true)
                                                                                        .OnComplete(() =>
                                                                                        {
                                                                                            firstMessageSinkBallsTextTransform.DOScale(Vector3.one, 0.3f).SetUpdate(true).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                                                                                            {
                                                                                                okButtonTransform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack)
                                                                                                                                 .SetDelay(0.15f).SetUpdate(true);
                                                                                            });
                                                                                        });
                                           });
                });
        });
    }

    void AnimateSecondTutorial()
    {
        hatUITransform[0].localScale = Vector3.zero;
        // The overlay is not faded again, so it keeps its opacity from the first panel. Timing:
        // character at 0.5–0.8s, then message at 0.95–1.25s.
        cupi2Transform.DOScale(Vector3.one, 0.3f).SetUpdate(true).SetDelay(0.5f).SetEase(Ease.OutBack)
        .OnComplete(() =>
        {
            secondMessageTextTransform.DOScale(Vector3.one, 0.3f).SetUpdate(true).SetDelay(0.15f)
                                   .SetEase(Ease.OutBack)
                                   .OnComplete(() =>
                                   {
                                       // The hat icon and the got-it button start in the same
                                       // callback and run in parallel: icon at 1.25–1.5s, button
                                       // at 1.4–1.6s after its 0.15s delay.
                                       hatUITransform[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetUpdate(true);
                                       gotItButtonTransform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack)
                                                                        .SetDelay(0.15f)
                                                                        .SetUpdate(true)
                                                                        .OnComplete(() =>
                                                                        {

                                                                        });
                                   });
        });
    }

    public void OnPressNextButton()
    {
        SoundManager.PlayTapSFX();
        // The second panel's elements are still at the zero scale set in Awake, so the animation
        // below shows them from nothing.
        tutorialHolder[1].SetActive(true);
        tutorialHolder[0].SetActive(false);
        AnimateSecondTutorial();
    }

    public void OnPressOKButton()
    {
        SoundManager.PlayTapSFX();
        // Needs a CanvasGroup on this object. The completion report and the deactivation wait
        // until the 0.1s fade has ended.
        GetComponent<CanvasGroup>().DOFade(0, 0.1f).SetUpdate(true).OnComplete(() =>
        {
            GameManager.instance.firstTimeFlowManagerInstance.CompletedGameplayObjectiveTutorial();
            gameObject.SetActive(false);
        });
    }

}
