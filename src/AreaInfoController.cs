using UnityEngine;
using DG.Tweening;

/// <summary>
/// The panel shown instead of switching map while the next area is still locked.
/// </summary>
public class AreaInfoController : MenuController
{
    public void ShowAreaInfoPanel()
    {
        ShowMenu();
    }

    /// <summary>
    /// Drops two screen heights after the delay, then deactivates.
    /// </summary>
    public void HideMenuWithDelay(float delay)
    {
        Vector2 origPosition = GetComponent<RectTransform>().anchoredPosition;
        GetComponent<RectTransform>().DOAnchorPosY(origPosition.y - Screen.height * 2, 0.2f).SetDelay(delay).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void OnPressBackButton()
    {
        SoundManager.PlayCancelSFX();
        GameManager.instance.canvasMgrInstance.HideAreaInfoPanel();
    }
}
