/*
 * Base class for menus that slide vertically in and out. Awake parks the menu two screen heights
 * below its layout position, ShowMenu slides it back, and HideMenu slides it down and deactivates
 * it. Subclasses add startup work through OnExtraAwakeMethod, which runs at the end of Awake.
 */
using UnityEngine;
using DG.Tweening;

public class MenuController : MonoBehaviour
{
   
    private float originalDetailMenuPosY;
    private void Awake()
    {
        // The layout Y is saved before the move, so ShowMenu can return to it.
        originalDetailMenuPosY = GetComponent<RectTransform>().anchoredPosition.y;

        Vector2 hidePosition = GetComponent<RectTransform>().anchoredPosition;
        hidePosition.y = originalDetailMenuPosY - Screen.height * 2;
        GetComponent<RectTransform>().anchoredPosition = hidePosition;

        OnExtraAwakeMethod();
    }

    protected virtual void OnExtraAwakeMethod()
    {

    }

    public void ShowMenu()
    {
        // Waits 0.15 s, then slides up over 0.25 s with an overshooting ease.
        GetComponent<RectTransform>().DOAnchorPosY(originalDetailMenuPosY, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
    }

    public virtual void HideMenu()
    {
        Vector2 origPosition = GetComponent<RectTransform>().anchoredPosition;
        // Measured from the current position, not from the saved one.
        GetComponent<RectTransform>().DOAnchorPosY(origPosition.y - Screen.height * 2, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
