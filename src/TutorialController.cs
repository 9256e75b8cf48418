/*
 * Fades an overlay canvas group in and out with DOTween tweens that run on unscaled time, so
 * Time.timeScale does not affect them; hiding also deactivates the object once its fade ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TutorialController : MonoBehaviour
{
    public CanvasGroup overlayCG;

    float yHidePos = 150;

    void Awake()
    {
        overlayCG.alpha = 0;
    }

    public void ShowTutorial()
    {
        overlayCG.DOFade(1, 0.5f).SetUpdate(true).OnComplete(() =>
        {
        });
    }

    public void HideTutorial()
    {
        // Stops any fade-in still running so it cannot keep raising alpha during the fade-out.
        overlayCG.DOKill();
        overlayCG.DOFade(0, 0.15f).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
