/*
 * Runs the subscription panel. On each enable it fills two texts with the store price, starts two
 * looping shine tweens and shows either the subscribe button or the tick, depending on the current
 * subscription state. Pressing subscribe raises a dimming overlay and starts a store purchase. The
 * success or fail callback fades the overlay out and refreshes the buttons. HideMenu slides the
 * panel away and then disables it, and OnDisable stops the shine loops.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SubscriptionPanelController : MenuController
{
    public CanvasMenuManager canvasMenuManagerInstance;
    public Button subscribeButton;
    public Text subscriptionInformationText;

    public GameObject tickSubscribe;
    public Image purchaseOverlay;
    public PurchaseFailController purchaseFailInstance;
    public Transform[] shineList;

    /// <summary>
    /// Loaded in OnExtraAwakeMethod, so any value set in the Inspector is overwritten; it is used
    /// as a format string whose {0} slot takes the price.
    /// </summary>
    public string goldMembershipDescription;
    private string priceMembershipDescription;

    public Text subscriptionButtonWeeklyPriceText;

    protected override void OnExtraAwakeMethod()
    {
        goldMembershipDescription = I2.Loc.LocalizationManager.GetTranslation("GOLD_MEMBERSHIP_DESCRIPTION");
        priceMembershipDescription = I2.Loc.LocalizationManager.GetTranslation("{0} per week");
    }

    private void FetchPrice()
    {
        // Both texts share one price string, for example a price of $1.99 with a format of "{0}
        // per week" gives "$1.99 per week" on the button.
        string priceMembership = Purchaser.GetPriceForProductID(CONSTANTS.STORE_SUBSCRIPTION);
        subscriptionInformationText.text = string.Format(goldMembershipDescription, priceMembership);
        subscriptionButtonWeeklyPriceText.text = string.Format(priceMembershipDescription, priceMembership);
    }

    void ShineSubscription()
    {
        // Each shine grows to full size in 0.3s and then loops forever. The first pulses between
        // 1x and 1.2x every 0.5s and spins once per 13.3s. The second pulses to 1.3x over 1s and
        // spins the other way once per 15.7s. SetUpdate(true) keeps them moving while
        // Time.timeScale is 0.
        shineList[0].DOScale(Vector3.one, 0.3f)
                    .SetUpdate(true)
                    .OnComplete(()=>{
                        shineList[0].DOScale(Vector3.one * 1.2f, 0.5f).SetUpdate(true).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                        shineList[0].DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 13.3f, RotateMode.WorldAxisAdd).SetUpdate(true).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
                    });

        shineList[1].DOScale(Vector3.one, 0.3f)
                    .SetUpdate(true)
                    .OnComplete(()=>{
                        shineList[1].DOScale(Vector3.one * 1.3f, 1f).SetUpdate(true).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                        shineList[1].DOBlendableLocalRotateBy(new Vector3(0, 0, -360), 15.7f, RotateMode.WorldAxisAdd).SetUpdate(true).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
                    });
    }

    void Reset()
    {
        UpdateButtons();
        purchaseOverlay.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        FetchPrice();
        ShineSubscription();
        // Runs last so an overlay still active from an earlier showing is hidden and the buttons
        // match the current subscription state.
        Reset();
    }

    public void OnPressCloseButton()
    {
        SoundManager.PlayCancelSFX();
        GameManager.HideSubscriptionPanel();
    }

    void StopShineSubscription()
    {
        shineList[0].DOKill();
        shineList[1].DOKill();
    }

    public void OnPressPrivacyPolicyButton()
    {
        SoundManager.PlayTapSFX();
        Application.OpenURL("https://www.samplestudio.example/privacy-policy");
    }

    public void OnPressTermsOfUseButton()
    {
        SoundManager.PlayTapSFX();
        Application.OpenURL("https://www.samplestudio.example/tos");
    }

    void OnDisable()
    {
        // Killing the infinite loops here stops each later OnEnable from stacking another set of
        // tweens on the same transforms.
        StopShineSubscription();
    }

    void UpdateButtons()
    {
        subscribeButton.gameObject.SetActive(!Purchaser.IsSubscriptionActive);
        tickSubscribe.SetActive(Purchaser.IsSubscriptionActive);
    }

    public void PurchaseFail(string reason)
    {
        purchaseFailInstance.gameObject.SetActive(true);
        purchaseFailInstance.UpdateTitleAndDescription(reason);
        SetAllButtonsEnable(true);
    }

    public override void HideMenu()
    {
        Vector2 originPosition = GetComponent<RectTransform>().anchoredPosition;
        // Moves the panel down by one screen height in 0.2s and only then deactivates it, which in
        // turn runs OnDisable.
        GetComponent<RectTransform>().DOAnchorPosY(originPosition.y - Screen.height, 0.2f).SetEase(Ease.InBack).OnComplete(()=>{
            gameObject.SetActive(false);
        });
    }

    public void OnPressPurchaseSubscription()
    {
        SoundManager.PlayTapSFX();
        // Only the PurchaseSuccessful or PurchaseFail callback removes the overlay and refreshes
        // the buttons.
        SetAllButtonsEnable(false);
        Purchaser.BuyInAppWithCallBack(CONSTANTS.STORE_SUBSCRIPTION, PurchaseSuccessful, PurchaseFail);
    }

    void SetAllButtonsEnable(bool input)
    {
        if (input == true)
        {
            UpdateButtons();
        }

        if (input == true)
        {
            purchaseOverlay.DOFade(0, 0.1f).OnComplete(()=>{purchaseOverlay.gameObject.SetActive(false);});
        }
        else
        {
            // Alpha is zeroed before activation so the overlay fades in from clear to 40% instead
            // of appearing at its last alpha.
            Color col = purchaseOverlay.color;
            col.a = 0;
            purchaseOverlay.color = col;
            purchaseOverlay.gameObject.SetActive(true);
            purchaseOverlay.DOFade(0.4f, 0.1f).OnComplete(()=>{purchaseOverlay.gameObject.SetActive(true);});
        }
    }

    public void PurchaseSuccessful(string productID)
    {
        SetAllButtonsEnable(true);
        if (productID == CONSTANTS.STORE_SUBSCRIPTION)
        {
            Purchaser.ActivateSubscriptionMode();
        }
        // This second refresh is needed because the call above refreshed the buttons before
        // ActivateSubscriptionMode ran.
        UpdateButtons();
    }
}
