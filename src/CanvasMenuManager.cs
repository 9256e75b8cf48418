/*
 * Drives the menu canvas: it copies GameManager's coin and gem totals into text, passes burst
 * animations on to their controllers, and opens or closes the sub-pages. Opening and closing run
 * DOTween animations on a circle transition and an overlay, and the real state changes happen in
 * the completion callbacks: hiding pages, showing the main canvas, restarting the game or
 * deactivating this canvas. pages[0] is treated as the shop page and must carry a
 * ShopMenuController. The burst controllers are hidden in Start and only activated when an
 * animation is requested.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanvasMenuManager : MonoBehaviour
{
    /* UI PROPERTIES */
    public Text coinText;
    public Text gemText;
    public RectTransform circleTransition;
    public CanvasGroup mainOverlay;
    public CoinBurstAnimController coinBurstAnim;
    public GemBurstAnimController gemBurstAnim;
    /// <summary>
    /// Index 0 must be the shop page; ShowPage and UpdateShopMenuState reach it by index, and
    /// HideIAPPageShouldShowMainMenu checks every entry to decide whether this canvas stays on.
    /// </summary>
    public GameObject[] pages;
    public ShopMenuController shopMenuInstance;
    public CreditManager creditManagerInstance;
    public SubscriptionPanelController subscriptionPanelInstance;
    public IAPShopPageManager iAPManagerInstance;
    public SettingManager settingMgrInstance;
    public LanguageManager languageManagerInstance;

    public CanvasGroup overlayCanvasGroup;

    private float timeRemaining;

    /// <summary>
    /// ShowPage branches on these values; IAPPage has an empty branch, so it only dims the overlay
    /// and hides the shop page.
    /// </summary>
    public enum Page
    {
        ShopPage,
        SettingPage,
        IAPPage,
        LanguagePage,
        CreditPage
    }

    /// <summary>
    /// Fills both counters in Awake, before any Start runs; Start refreshes the coin text again.
    /// </summary>
    private void Awake()
    {
        UpdateCoin();
        UpdateGem();
    }

    public void UpdateCoin()
    {
        coinText.text = GameManager.Coin.ToString();
    }

    public void UpdateGem()
    {
        gemText.text = GameManager.Gem.ToString();
    }

    /// <summary>
    /// The burst object is activated first because Start hides it; the arguments are passed on
    /// unchanged to the controller.
    /// </summary>
    public void AnimateCoinBurstAmountWithScaleDown(int amount, bool shouldScaleDown, float delay = 0, bool shouldAddCoin = false)
    {
        coinBurstAnim.gameObject.SetActive(true);
        coinBurstAnim.AnimateAmountWithScaleDown(amount, shouldScaleDown, delay, shouldAddCoin);
    }

    public void AnimateGemBurstAmountWithScaleDown(int amount, bool shouldScaleDown, float delay = 0, bool shouldAddGem = false)
    {
        gemBurstAnim.gameObject.SetActive(true);
        gemBurstAnim.AnimateAmountWithScaleDown(amount, shouldScaleDown, delay, shouldAddGem);
    }

    /// <summary>
    /// Grows the circle to scale 20 over 0.25 s, then hides both the circle and the overlay to
    /// reveal this canvas; the overlay alpha is forced to 1 each time so it starts fully opaque.
    /// </summary>
    public void TransitionIn()
    {
        mainOverlay.alpha = 1;
        circleTransition.gameObject.SetActive(true);
        mainOverlay.gameObject.SetActive(true);
        circleTransition.DOScale(new Vector2(20, 20), 0.25f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            circleTransition.gameObject.SetActive(false);
            mainOverlay.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// The restart is deferred to the completion callback, so the 0.25 s shrink plays out before
    /// GameManager restarts the game.
    /// </summary>
    public void TransitionOutAndRestart()
    {
        mainOverlay.alpha = 1;
        circleTransition.gameObject.SetActive(true);
        mainOverlay.gameObject.SetActive(true);
        circleTransition.DOScale(new Vector2(0, 0), 0.25f).SetEase(Ease.InQuart).OnComplete(() =>
        {
            GameManager.RestartGame();
        });
    }

    /// <summary>
    /// Same shrink as TransitionOutAndRestart, but on completion it hides every page and the
    /// transition pieces, asks GameManager to show the main canvas, and deactivates this canvas as
    /// the last step.
    /// </summary>
    public void TransitionOut()
    {
        mainOverlay.alpha = 1;
        circleTransition.gameObject.SetActive(true);
        mainOverlay.gameObject.SetActive(true);

        circleTransition.DOScale(new Vector2(0, 0), 0.25f).SetEase(Ease.InQuart).OnComplete(() =>
        {
            HidePages();
            circleTransition.gameObject.SetActive(false);
            mainOverlay.gameObject.SetActive(false);
            GameManager.ShowMainCanvas();
            gameObject.SetActive(false);
        });
    }

    // Use this for initialization
    void Start()
    {
        coinBurstAnim.gameObject.SetActive(false);
        gemBurstAnim.gameObject.SetActive(false);

        // matchWidthOrHeight 0 makes the scaler follow width and 1 makes it follow height, so
        // iPhone X layouts scale by width and all others by height.
        if (GameSingleton.IsiPhoneX)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        }

        UpdateCoin();
    }

    /// <summary>
    /// Stock is refreshed before the menu state, both on the ShopMenuController found on pages[0].
    /// </summary>
    public void UpdateShopMenuState()
    {
        pages[0].GetComponent<ShopMenuController>().UpdateMenuStockLevel();
        pages[0].GetComponent<ShopMenuController>().UpdateMenuState();
    }

    public void ShowSubscriptionPanel()
    {
        subscriptionPanelInstance.gameObject.SetActive(true);
        subscriptionPanelInstance.ShowMenu();
    }

    /// <summary>
    /// Slides the panel down by one screen height from its current position in 0.2 s with InBack;
    /// only then is the panel deactivated, the main menu asked to show, and this canvas turned off.
    /// The panel's anchored position stays one screen lower after the slide.
    /// </summary>
    public void HideSubscriptionPanel()
    {
        var currentPos = subscriptionPanelInstance.GetComponent<RectTransform>().anchoredPosition;

        //Animate Down
        subscriptionPanelInstance.GetComponent<RectTransform>().DOAnchorPosY(currentPos.y - Screen.height, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            subscriptionPanelInstance.gameObject.SetActive(false);
            GameManager.instance.canvasMgrInstance.ShouldShowMainMenu();
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// The IAP page is activated before ShowMenu and the not-enough animation are called on it.
    /// </summary>
    public void ShowIAPPageWith(bool notEnoughCoins, bool notEnoughGems)
    {
        iAPManagerInstance.gameObject.SetActive(true);
        iAPManagerInstance.ShowMenu();
        iAPManagerInstance.AnimateNotEnoughCoinsOrGems(notEnoughCoins, notEnoughGems);
    }

    public void HideIAPPageShouldShowMainMenu(bool shouldShowMainMenu)
    {
        var currentPos = iAPManagerInstance.GetComponent<RectTransform>().anchoredPosition;

        //Animate Down
        iAPManagerInstance.GetComponent<RectTransform>().DOAnchorPosY(currentPos.y - Screen.height, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            iAPManagerInstance.gameObject.SetActive(false);
            if (shouldShowMainMenu)
            {
                GameManager.instance.canvasMgrInstance.ShouldShowMainMenu();
            }
            // Any page still active in the hierarchy makes the callback return early and keeps
            // this canvas on; only with every page inactive is the canvas turned off. Example: if
            // pages[1] is still showing when the IAP page closes, this canvas stays active.
            for (var i = 0; i < pages.Length; i++)
            {
                if (pages[i].activeInHierarchy)
                {
                    return;
                }
            }
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Every page except the shop first fades the dim overlay to half alpha over 0.2 s and hides
    /// the transition pieces and the shop page; then the branch for the requested page activates
    /// its manager and calls ShowMenu.
    /// </summary>
    public void ShowPage(Page page)
    {
        if (page != Page.ShopPage)
        {
            // Alpha is reset to 0 only when the overlay was off, so an overlay that is already
            // showing fades from its current value instead of jumping.
            if (overlayCanvasGroup.gameObject.activeInHierarchy == false)
            {
                overlayCanvasGroup.alpha = 0;
                overlayCanvasGroup.gameObject.SetActive(true);
            }

            overlayCanvasGroup.DOFade(0.5f, 0.2f);
            circleTransition.gameObject.SetActive(false);
            mainOverlay.gameObject.SetActive(false);
            pages[0].SetActive(false);
        }

        // The shop clears the overlay at once, shows pages[0], refreshes its elevator button and
        // the tower's speech bubble, and shows the shop control button only once the tutorial
        // state is Completed.
        if (page == Page.ShopPage)
        {
            overlayCanvasGroup.alpha = 0;
            pages[0].SetActive(true);
            pages[0].GetComponent<ShopMenuController>().UpdateElevatorButton();
            GameManager.instance.shopTowerInstance.ShouldShowSpeechBubble();

            if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState == Tutorial.State.Completed)
            {
                shopMenuInstance.ShowShopCtrlBtn();
            }
        }
        else if (page == Page.SettingPage)
        {
            settingMgrInstance.gameObject.SetActive(true);
            settingMgrInstance.ShowMenu();
        }
        else if (page == Page.CreditPage)
        {
            creditManagerInstance.gameObject.SetActive(true);
            creditManagerInstance.ShowMenu();
        }
        else if (page == Page.LanguagePage)
        {
            languageManagerInstance.gameObject.SetActive(true);
            languageManagerInstance.ShowMenu();
        }
        else if (page == Page.IAPPage)
        {
        }
    }

    /// <summary>
    /// Deactivates every entry of pages and nothing else.
    /// </summary>
    public void HidePages()
    {
        for (var i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(false);
        }
    }
}
