/*
 * Drives an in-app purchase shop page. It shows store prices and reward amounts, starts store
 * purchases through Purchaser, and grants coins, gems, unlocks or the subscription when the
 * success callback returns. Each purchase button puts an overlay over the page before calling
 * Purchaser.BuyInAppWithCallBack, and both PurchaseSuccessful and PurchaseFail remove it and
 * refresh which buttons or ticks show. OnExtraAwakeMethod loads translated format strings during
 * Awake, before OnEnable uses them. Each enable refetches prices, restarts the looping shine
 * tweens, resets the buttons and restarts the sale countdown, which Update then runs down every
 * frame. Capsules are paid for with in-game currency instead, and a not-enough-currency banner
 * scrolls to the matching packs and then closes the page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class IAPShopPageManager : MenuController
{
    /// <summary>
    /// Asked to close this page and show the main menu, both by the close button and once the
    /// not-enough-currency banner finishes.
    /// </summary>
    public CanvasMenuManager canvasMenuManagerInstance;
    /// <summary>
    /// Its top edge is lowered by 80 units in Start when GameSingleton.IsiPhoneX is true.
    /// </summary>
    public RectTransform verticalHolder;

    public Button buyFreeContinueButton;
    public Button buyCoinDoublerButton;
    public Button buyUnlimitedMissionButton;
    public Button subscribeButton;

    public Text freeContinueCostText;
    public Text coinDoublerCostText;
    public Text unlimitedMissionCostText;
    public Text subscriptionInformationText;
    public Text subscriptionButtonWeeklyPriceText;

    public GameObject tickFreeContinue;
    public GameObject tickCoinDoubler;
    public GameObject tickUnlimitedMission;
    public GameObject tickSubscribe;

    /// <summary>
    /// Indexed 0 to 3 for the four coin packs, in the same order as coinAmount and the tier
    /// argument of OnPressBuyCoinButton.
    /// </summary>
    public Text[] coinInAppCostsText;
    public Button[] coinInAppButton;
    public Text[] coinInAppRewardsText;

    public GameObject gemSaleHolderObject;
    /// <summary>
    /// Indexed 0 to 2 for the three gem packs, matching gemAmount and the tier argument of
    /// OnPressBuyGemButton.
    /// </summary>
    public Text[] gemInAppCostsText;
    public Button[] gemInAppButton;
    public Text[] gemInAppRewardsText;

    /// <summary>
    /// Used for both the coin and the gem message; only notEnoughCoinsText changes between them.
    /// </summary>
    public CanvasGroup notEnoughCoins;
    public Text notEnoughCoinsText;

    public PurchaseFailController purchaseFailInstance;
    /// <summary>
    /// Shown over the page while a store purchase is pending, so taps don't reach the buttons
    /// beneath it.
    /// </summary>
    public Image purchaseOverlay;
    public ScrollRect scrollRect;

    /// <summary>
    /// Reward per pack, filled in Start from the CONSTANTS tiers; PurchaseSuccessful reads these,
    /// so Start must have run before any purchase completes.
    /// </summary>
    private int[] coinAmount;
    private int[] gemAmount;

    [Header("SPECIAL BUNDLE")]
    public GameObject specialBundleObj;
    public Text specialBundleTimerText;
    public Text specialBundlePriceText;
    /// <summary>
    /// Seconds left in the special bundle sale; set by UpdateTimeRemaining and counted down by
    /// Update, where 0 or less means no countdown runs.
    /// </summary>
    float timeRemainingInSeconds = 0;
    /// <summary>
    /// Translated format string for the countdown label, loaded together with the countdown value.
    /// </summary>
    string timeRemainingDescription;

    [Space]
    [Header("CAPSULE")]
    public Text commonCapsulePriceText;
    public Text rareCapsulePriceText;
    public Transform[] shineList;

    /// <summary>
    /// Translated format strings loaded in Awake; FetchPrice passes the subscription's weekly price
    /// to both as argument {0}.
    /// </summary>
    string goldMembershipDescription;
    string priceMembershipDescription;

    /// <summary>
    /// Runs from MenuController.Awake, so these strings exist before the first OnEnable calls
    /// FetchPrice.
    /// </summary>
    protected override void OnExtraAwakeMethod()
    {
        goldMembershipDescription = I2.Loc.LocalizationManager.GetTranslation("GOLD_MEMBERSHIP_DESCRIPTION");
        priceMembershipDescription = I2.Loc.LocalizationManager.GetTranslation("{0} per week");
    }
    void Start()
    {
        // Four coin tiers and three gem tiers, whose indexes line up with the text and button
        // arrays.
        coinAmount = new int[] { CONSTANTS.EXTRA_COIN_TIER_1, CONSTANTS.EXTRA_COIN_TIER_2, CONSTANTS.EXTRA_COIN_TIER_3, CONSTANTS.EXTRA_COIN_TIER_4 };
        gemAmount = new int[] { CONSTANTS.EXTRA_GEM_TIER_1, CONSTANTS.EXTRA_GEM_TIER_2, CONSTANTS.EXTRA_GEM_TIER_3 };

        coinInAppRewardsText[0].text = coinAmount[0].ToString();
        coinInAppRewardsText[1].text = coinAmount[1].ToString();
        coinInAppRewardsText[2].text = coinAmount[2].ToString();
        coinInAppRewardsText[3].text = coinAmount[3].ToString();

        gemInAppRewardsText[0].text = gemAmount[0].ToString();
        gemInAppRewardsText[1].text = gemAmount[1].ToString();
        gemInAppRewardsText[2].text = gemAmount[2].ToString();

        // These labels must match the costs charged in OnPressBuyCapsule.
        commonCapsulePriceText.text = CONSTANTS.COMMON_CAPSULE_COIN_COST.ToString();
        rareCapsulePriceText.text = CONSTANTS.RARE_CAPSULE_GEM_COST.ToString();

        // Lowering offsetMax.y moves the holder's top edge down by 80 units.
        if (GameSingleton.IsiPhoneX)
        {
            verticalHolder.offsetMax = new Vector2(verticalHolder.offsetMax.x, verticalHolder.offsetMax.y - 80);
        }
    }


    public void UpdateTimeRemaining()
    {
        if (Purchaser.ShouldShowSpecialOfferBundle())
        {
            TimeSpan saleTimeRemaining = Purchaser.GetSaleTimeRemaining();
            // Whole days, hours, minutes and seconds are summed and any fraction is dropped; 1 day
            // 2 h 3 min 4 s gives 86400 + 7200 + 180 + 4 = 93784.
            timeRemainingInSeconds = saleTimeRemaining.Days * 60 * 60 * 24 + saleTimeRemaining.Hours * 3600 + saleTimeRemaining.Minutes * 60 + saleTimeRemaining.Seconds;
            timeRemainingDescription = I2.Loc.LocalizationManager.GetTranslation("Ends in {time}");
            // An offer that should show but has no time left stays hidden, and Update skips its
            // countdown because the value is not positive.
            if (timeRemainingInSeconds > 0)
            {
                specialBundleObj.SetActive(true);
            }
            else
            {
                specialBundleObj.SetActive(false);
            }
        }
        else
        {
            specialBundleObj.SetActive(false);
        }
    }

    void Update()
    {
        // Time.deltaTime is scaled time, so the countdown pauses while Time.timeScale is 0. On the
        // frame it reaches zero or below, the bundle is hidden and later frames skip this block.
        if (timeRemainingInSeconds > 0)
        {
            timeRemainingInSeconds -= Time.deltaTime;
            specialBundleTimerText.text = string.Format(timeRemainingDescription, GameSingleton.ConvertFloatToTime(timeRemainingInSeconds));
            if (timeRemainingInSeconds <= 0)
            {
                specialBundleObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each label gets its store price from Purchaser by product ID, and the subscription price
    /// fills both the membership description and the button's per-week text.
    /// </summary>
    void FetchPrice()
    {
        coinInAppCostsText[0].text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.coins.tier1");
        coinInAppCostsText[1].text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.coins.tier2");
        coinInAppCostsText[2].text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.coins.tier3");
        coinInAppCostsText[3].text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.coins.tier4");
        gemInAppCostsText[0].text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.gems.tier1");
        gemInAppCostsText[1].text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.gems.tier2");
        gemInAppCostsText[2].text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.gems.tier3");
        specialBundlePriceText.text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.specialbundle");
        freeContinueCostText.text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.freecontinue");
        coinDoublerCostText.text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.coindoubler");
        unlimitedMissionCostText.text = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.unlimitedmission");
        string weeklyPrice = Purchaser.GetPriceForProductID("com.kisekigames.sp.infinitepool.royal");
        subscriptionInformationText.text = string.Format(goldMembershipDescription, weeklyPrice);
        subscriptionButtonWeeklyPriceText.text = string.Format(priceMembershipDescription, weeklyPrice);


        // The gem sale holder follows Purchaser.GemPackSaleIsOn each time the page is enabled.
        if (Purchaser.GemPackSaleIsOn)
        {
            gemSaleHolderObject.SetActive(true);
        }
        else
        {
            gemSaleHolderObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each shine first scales to 1 over 0.3 s and then loops forever. The first pulses to 1.2x and
    /// back every 1 s and turns a full circle every 13.3 s; the second pulses to 1.3x every 2 s and
    /// turns the other way every 15.7 s. SetUpdate(true) makes these tweens ignore Time.timeScale.
    /// </summary>
    void ShineSubscription()
    {
        shineList[0].DOScale(Vector3.one, 0.3f).SetUpdate(true).OnComplete(() =>
        {
            shineList[0].DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            shineList[0].DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 13.3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);
        });
        shineList[1].DOScale(Vector3.one, 0.3f).SetUpdate(true).OnComplete(() =>
        {
            shineList[1].DOScale(Vector3.one * 1.3f, 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            shineList[1].DOBlendableLocalRotateBy(new Vector3(0, 0, -360), 15.7f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);
        });
    }

    /// <summary>
    /// Kills the tweens targeting both shine transforms, including the endless loops, so each
    /// OnEnable starts from a single fresh set.
    /// </summary>
    void StopShineSubscription()
    {
        shineList[0].DOKill();
        shineList[1].DOKill();
    }

    public void OnPressPrivacyPolicyButton()
    {
        SoundManager.PlayTapSFX();
        Application.OpenURL("https://www.kisekigames.com/privacy-policy");
    }

    public void OnPressTermsOfUseButton()
    {
        SoundManager.PlayTapSFX();
        Application.OpenURL("https://www.kisekigames.com/tos");
    }

    /// <summary>
    /// Runs on every visit, so prices, ownership ticks, the gem sale and the bundle timer match
    /// Purchaser's state when the page opens.
    /// </summary>
    void OnEnable()
    {
        FetchPrice();
        ShineSubscription();
        Reset();
        UpdateTimeRemaining();
    }

    void OnDisable()
    {
        StopShineSubscription();
    }

    /// <summary>
    /// Hides the overlay at once, without the fade used by SetAllButtonsEnable(true).
    /// </summary>
    void Reset()
    {
        UpdateButtons();
        purchaseOverlay.gameObject.SetActive(false);

    }

    /// <summary>
    /// Each owned one-off product swaps its buy button for a tick, and an active subscription does
    /// the same for the subscribe button.
    /// </summary>
    void UpdateButtons()
    {
        buyFreeContinueButton.gameObject.SetActive(!Purchaser.HasPurchasedFreeContinue);
        tickFreeContinue.SetActive(Purchaser.HasPurchasedFreeContinue);
        buyCoinDoublerButton.gameObject.SetActive(!Purchaser.HasPurchasedCoinDoubler);
        tickCoinDoubler.SetActive(Purchaser.HasPurchasedCoinDoubler);
        buyUnlimitedMissionButton.gameObject.SetActive(!Purchaser.HasPurchasedUnlimitedMission);
        tickUnlimitedMission.SetActive(Purchaser.HasPurchasedUnlimitedMission);

        subscribeButton.gameObject.SetActive(!Purchaser.IsSubscriptionActive);
        tickSubscribe.SetActive(Purchaser.IsSubscriptionActive);
    }

    /// <summary>
    /// Called by Purchaser with the bought product ID. Coin and gem packs only set a local amount,
    /// which is paid out after the chain. The three unlocks and the special bundle close this page
    /// without showing the main menu and apply the purchase through GameManager. The subscription
    /// only switches on subscription mode. An unrecognised ID grants nothing but still re-enables
    /// the page.
    /// </summary>
    public void PurchaseSuccessful(string productID)
    {
        // Removes the overlay first, so the page is usable again whichever product arrived.
        SetAllButtonsEnable(true);
        // These locals hide the fields of the same name, hence this.coinAmount and this.gemAmount
        // below.
        int coinAmount = 0;
        int gemAmount = 0;
        // Example: coins.tier3 picks this.coinAmount[2], which Start set to
        // CONSTANTS.EXTRA_COIN_TIER_3.
        if (productID == "com.kisekigames.sp.infinitepool.coins.tier1")
        {
            coinAmount = this.coinAmount[0];
            Purchaser.HasPurchasedSomething();
        }
        else if (productID == "com.kisekigames.sp.infinitepool.coins.tier2")
        {
            coinAmount = this.coinAmount[1];
            Purchaser.HasPurchasedSomething();

        }
        else if (productID == "com.kisekigames.sp.infinitepool.coins.tier3")
        {
            coinAmount = this.coinAmount[2];
            Purchaser.HasPurchasedSomething();

        }
        else if (productID == "com.kisekigames.sp.infinitepool.coins.tier4")
        {
            Purchaser.HasPurchasedSomething();
            coinAmount = this.coinAmount[3];
        }
        else if (productID == "com.kisekigames.sp.infinitepool.freecontinue")
        {
            GameManager.instance.canvasMenuInstance.HideIAPPageShouldShowMainMenu(false);
            GameManager.PurchaseFreeContinue();
            Purchaser.HasPurchasedSomething();

        }
        else if (productID == "com.kisekigames.sp.infinitepool.coindoubler")
        {
            GameManager.instance.canvasMenuInstance.HideIAPPageShouldShowMainMenu(false);
            GameManager.PurchaseCoinDoubler();
            Purchaser.HasPurchasedSomething();
        }
        else if (productID == "com.kisekigames.sp.infinitepool.unlimitedmission")
        {
            GameManager.instance.canvasMenuInstance.HideIAPPageShouldShowMainMenu(false);
            GameManager.PurchaseUnlimitedMission();
            Purchaser.HasPurchasedSomething();
        }
        else if (productID == "com.kisekigames.sp.infinitepool.royal")
        {
            Purchaser.ActivateSubscriptionMode();
        }
        else if (productID == "com.kisekigames.sp.infinitepool.specialbundle")
        {
            GameManager.instance.canvasMenuInstance.HideIAPPageShouldShowMainMenu(false);
            GameManager.PurchaseSpecialBundleOffer();
            Purchaser.HasPurchasedSomething();

        }
        else if (productID == "com.kisekigames.sp.infinitepool.gems.tier1")
        {
            gemAmount = this.gemAmount[0];
            Purchaser.HasPurchasedSomething();
        }
        else if (productID == "com.kisekigames.sp.infinitepool.gems.tier2")
        {
            gemAmount = this.gemAmount[1];
            Purchaser.HasPurchasedSomething();
        }
        else if (productID == "com.kisekigames.sp.infinitepool.gems.tier3")
        {
            gemAmount = this.gemAmount[2];
            Purchaser.HasPurchasedSomething();
        }
        // At most one amount is set, so at most one branch runs. Coins get a burst animation and
        // are added through ExtraCoinExcludeThisGameCoin; gems get one and are added through
        // ExtraGem.
        if (coinAmount > 0)
        {
            GameManager.instance.canvasMenuInstance.AnimateCoinBurstAmountWithScaleDown(coinAmount, true, 0);
            GameManager.ExtraCoinExcludeThisGameCoin(coinAmount);
        }
        else if (gemAmount > 0)
        {
            GameManager.instance.canvasMenuInstance.AnimateGemBurstAmountWithScaleDown(gemAmount, true, 0);
            GameManager.ExtraGem(gemAmount);
            UpdateButtons();
        }
        // Refreshes buy buttons and ticks after an unlock or the subscription has changed
        // Purchaser's flags.
        UpdateButtons();
    }

    /// <summary>
    /// Shows the failure popup with the reason from Purchaser and removes the overlay so another
    /// purchase can be tried.
    /// </summary>
    public void PurchaseFail(string reason)
    {
        purchaseFailInstance.gameObject.SetActive(true);
        purchaseFailInstance.UpdateTitleAndDescription(reason);
        SetAllButtonsEnable(true);
    }

    /// <summary>
    /// Any value other than RARE_GOLD is treated as a common capsule. If a capsule page can't be
    /// shown now or the currency cannot be reduced, nothing happens here.
    /// </summary>
    public void OnPressBuyCapsule(int capsuleType)
    {
        SoundManager.PlayTapSFX();
        if (!GameManager.CanShowUnlockCapsulePage())
        {
            return;
        }
        // Only RARE_GOLD costs gems; any other value costs coins and opens the COMMON_BLUE page.
        if (capsuleType == (int)Capsule.Type.RARE_GOLD)
        {
            if (GameManager.ReduceGemBy(CONSTANTS.RARE_CAPSULE_GEM_COST))
            {
                GameManager.ShowUnlockCapsulePage(Capsule.Type.RARE_GOLD);
            }
        }
        else
        {
        if (GameManager.ReduceCoinBy(CONSTANTS.COMMON_CAPSULE_COIN_COST))
        {
            GameManager.ShowUnlockCapsulePage(Capsule.Type.COMMON_BLUE);
        }
        }
    }

    /// <summary>
    /// With true, the buttons are refreshed and the overlay fades out before it is deactivated.
    /// With false, the overlay starts transparent and fades in to 0.4 alpha over 0.1 s. No Button's
    /// interactable flag is touched, so input is blocked only by the overlay covering the buttons.
    /// </summary>
    void SetAllButtonsEnable(bool input)
    {
        if (input)
        {
            UpdateButtons();
        }

        if (input)
        {
            // The overlay stays active, and so keeps absorbing taps, until this 0.1 s fade ends.
            purchaseOverlay.DOFade(0, 0.1f).OnComplete(() =>
            {
                purchaseOverlay.gameObject.SetActive(false);
            });
        }
        else
        {
            Color color = purchaseOverlay.color;
            color.a = 0;
            purchaseOverlay.color = color;
            // Active from the start of the fade, so no button can be tapped during it; the end
            // activates it again after a fade-out still running from the last purchase.
            purchaseOverlay.gameObject.SetActive(true);
            purchaseOverlay.DOFade(0.4f, 0.1f).OnComplete(() =>
            {
                purchaseOverlay.gameObject.SetActive(true);
            });

        }
    }

    /// <summary>
    /// Scrolls back to the top first, and stops there when neither flag is set. Coins win when both
    /// are set: the view scrolls to 0.2 for coins, or to the bottom (0) for gems.
    /// </summary>
    public void AnimateNotEnoughCoinsOrGems(bool needMoreCoins, bool needMoreGems)
    {
        scrollRect.verticalNormalizedPosition = 1;
        if (!needMoreCoins && !needMoreGems)
        {
            return;
        }
        else if (needMoreCoins)
        {
            notEnoughCoinsText.text = I2.Loc.LocalizationManager.GetTranslation("Not enough coins");
            scrollRect.verticalNormalizedPosition = 0.2f;
        }
        else if (needMoreGems)
        {
            notEnoughCoinsText.text = I2.Loc.LocalizationManager.GetTranslation("Not enough gems");
            scrollRect.verticalNormalizedPosition = 0;
        }

        // Timeline: the banner fades in from 0.5 s to 0.7 s and fades out from 1.7 s to 1.9 s, and
        // hide closes the page at 2.2 s.
        notEnoughCoins.gameObject.SetActive(true);
        notEnoughCoins.alpha = 0;
        notEnoughCoins.DOFade(1, 0.2f).SetDelay(0.5f).OnComplete(() =>
        {
            notEnoughCoins.DOFade(0, 0.2f).SetDelay(1);
            Invoke("hide", 1.5f);
        });
    }

    /// <summary>
    /// CancelInvoke drops any other hide still pending from a repeated banner, so the page is
    /// closed once.
    /// </summary>
    void hide()
    {
        CancelInvoke("hide");
        canvasMenuManagerInstance.HideIAPPageShouldShowMainMenu(true);
    }

    /// <summary>
    /// Each purchase starter puts up the overlay before asking the store, and relies on one of the
    /// two callbacks to take it down.
    /// </summary>
    public void OnPressPurchaseSubscription()
    {
        SoundManager.PlayTapSFX();
        SetAllButtonsEnable(false);
        Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.royal", PurchaseSuccessful, PurchaseFail);
    }

    public void OnPressPurchaseSpecialBundleOffer()
    {
        SoundManager.PlayTapSFX();
        SetAllButtonsEnable(false);
        Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.specialbundle", PurchaseSuccessful, PurchaseFail);
    }

    public void OnPressPurchaseUnlimitedMission()
    {
        SoundManager.PlayTapSFX();
        SetAllButtonsEnable(false);
        Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.unlimitedmission", PurchaseSuccessful, PurchaseFail);
    }

    public void OnPressPurchaseCoinDoubler()
    {
        SoundManager.PlayTapSFX();
        SetAllButtonsEnable(false);
        Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.coindoubler", PurchaseSuccessful, PurchaseFail);
    }

    public void OnPressPurchaseFreeContinue()
    {
        SoundManager.PlayTapSFX();
        SetAllButtonsEnable(false);
        Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.freecontinue", PurchaseSuccessful, PurchaseFail);
    }

    /// <summary>
    /// A tier from 0 to 3 selects the tier1 to tier4 coin product, and PurchaseSuccessful maps that
    /// product back to the same index of coinAmount.
    /// </summary>
    public void OnPressBuyCoinButton(int tier)
    {
        SoundManager.PlayTapSFX();
        SetAllButtonsEnable(false);
        if (tier == 0)
        {
            Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.coins.tier1", PurchaseSuccessful, PurchaseFail);
        }
        else if (tier == 1)
        {
            Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.coins.tier2", PurchaseSuccessful, PurchaseFail);
        }
        else if (tier == 2)
        {
            Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.coins.tier3", PurchaseSuccessful, PurchaseFail);
        }
        else if (tier == 3)
        {
            Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.coins.tier4", PurchaseSuccessful, PurchaseFail);
        }
    }

    /// <summary>
    /// A tier from 0 to 2 selects the tier1 to tier3 gem product, which maps back to the same index
    /// of gemAmount.
    /// </summary>
    public void OnPressBuyGemButton(int tier)
    {
        SoundManager.PlayTapSFX();
        SetAllButtonsEnable(false);
        if (tier == 0)
        {
            Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.gems.tier1", PurchaseSuccessful, PurchaseFail);
        }
        else if (tier == 1)
        {
            Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.gems.tier2", PurchaseSuccessful, PurchaseFail);
        }
        else if (tier == 2)
        {
            Purchaser.BuyInAppWithCallBack("com.kisekigames.sp.infinitepool.gems.tier3", PurchaseSuccessful, PurchaseFail);
        }
    }

    /// <summary>
    /// Slides the page down one screen height from its current position, where the base class uses
    /// two, over 0.2 s with a back-in ease. It then deactivates the page, which runs OnDisable and
    /// stops the shine tweens.
    /// </summary>
    public override void HideMenu()
    {
        Vector2 origPosition = GetComponent<RectTransform>().anchoredPosition;
        GetComponent<RectTransform>().DOAnchorPosY(origPosition.y - Screen.height, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Passing true shows the main menu again, unlike the false passed when a purchase closes the
    /// page.
    /// </summary>
    public void OnPressCloseButton()
    {
        SoundManager.PlayCancelSFX();
        canvasMenuManagerInstance.HideIAPPageShouldShowMainMenu(true);
    }
}
