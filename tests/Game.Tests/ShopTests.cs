/*
 * xUnit tests that drive the shop tower through the game's own button handlers, sent as "press
 * Class.Method" commands to Run, and check the floor, the hats, the coins and gems, and the "name:
 * text" lines that Texts() returns. Most tests first write a save through EnterShop, so the
 * launched game starts from that state. They then step with Frames so that animations and delayed
 * handlers finish before the asserts. Selling time passes through ComeBackAfter, which moves
 * UnbiasedTime forward while the game is in the background.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop tower: selling, floor upgrades and new storeys, the hat detail panel, the customer's orders.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Read anew on each access, so it follows the tower to whichever floor is current, for example
    /// after the up button in the storey test; the cast needs the current floor to be a
    /// ShopFloorController.
    /// </summary>
    static ShopFloorController Floor => (ShopFloorController)GameManager.instance.shopTowerInstance.GetCurrentFloor();

    static ShopMenuController Menu => Find<ShopMenuController>();

    static CostumeInfo Hat(Costume.ID id) => CostumeManager.GetCostumeInfo(id);

    /// <summary>
    /// A button counts as usable only if it is active through all its parents and its Button is
    /// interactable; a hidden button that is still interactable counts as not enabled.
    /// </summary>
    static bool Enabled(Component button) => button.gameObject.activeInHierarchy && button.GetComponent<Button>().interactable;

    /// <summary>A save past the tutorials with these coins and gems and the first floor at that level,
    /// opened so many times; then into the shop.</summary>
    void EnterShop(int coins = 0, int gems = 0, int level = 0, int opened = 0)
    {
        // The level and the opening count are saved before the launch, so the launched game loads
        // this floor state and not a fresh one.
        Floor.floorLevel = level;
        Floor.numberOfTimesFloorOpened = opened;
        Floor.SaveProgress();
        // Set before the launch, like the floor, so GameManager.Coin and Gem start at these
        // values; for example, coins: 100 is the 100 that an upgrade costing 50 brings down to 50.
        ObscuredPrefs.SetInt("CoinCollected", coins);
        ObscuredPrefs.SetInt("GemCollected", gems);
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressShopButton");
        // Sixty frames give the shop menu time to come up before callers press its buttons.
        Frames(60);
    }

    /// <summary>The ad stocks 20 of Hat 1 (the floor's one unlocked hat), then the shop opens.</summary>
    void StockAndOpen()
    {
        Run("press ShopMenuController.OnPressAdAddhat");
        // Two frames let the ad's stock land before the shop opens; opening then moves the whole
        // stock into the sale.
        Frames(2);
        Run("press ShopMenuController.OnPressOpenShopButton");
    }

    /// <summary>The player leaves the game and comes back that much later.</summary>
    void ComeBackAfter(int seconds)
    {
        Run("background");
        // The offset changes while the game is in the background, so on foreground the game sees
        // that many seconds gone; offsets add up, so two calls of 30 make 60.
        UnbiasedTime.Offset += TimeSpan.FromSeconds(seconds);
        Run("foreground");
    }

    [Fact]
    public void StockedHatsSellOverTimeAndTheSalesAreCollected()
    {
        EnterShop();
        Run("press ShopMenuController.OnPressAdAddhat");
        Frames(2);
        Assert.Equal(20, Hat(Costume.ID.Costume01).stockLevel);
        Assert.Contains("numberOfHatsToBeSoldText: 20 hats", Texts());
        Run("press ShopMenuController.OnPressOpenShopButton");
        // Opening takes the 20 hats out of stock and into the sale, so the stock drops to 0.
        Assert.Equal(0, Hat(Costume.ID.Costume01).stockLevel);
        Assert.Contains("sellingHatsText: Selling 20 hats", Texts());
        ComeBackAfter(30);
        // After 30 seconds the sale is still running, and by 60 seconds in all it waits for
        // collection, so a level 0 sale of 20 hats ends after more than 30 and at most 60 seconds.
        Assert.Equal(Shop.ShopState.ShopIsOpenAndSelling, Floor.currentShopState);
        ComeBackAfter(30);
        Assert.Equal(Shop.ShopState.ShopIsWaitingForCollection, Floor.currentShopState);
        Assert.Contains("readyToCollectText: 20 hats sold", Texts());
        Run("press ShopMenuController.OnPressCollectButton");
        // Collecting pays 200 coins for 20 hats, 10 each, counts the hats as sold, closes the
        // floor and counts one opening.
        Assert.Equal(200, GameManager.Coin);
        Assert.Equal(20, Hat(Costume.ID.Costume01).numberOfHatsSold);
        Assert.Equal(Shop.ShopState.ShopClosed, Floor.currentShopState);
        Assert.Equal(1, Floor.numberOfTimesFloorOpened);
    }

    [Fact]
    public void AnEmptyFloorDoesNotOpenAndOffersTheAdForHats()
    {
        EnterShop();
        // With no stock the ad button is offered in place of the open button, and pressing open
        // anyway leaves the floor closed and the opening count at 0.
        Assert.True(Menu.AdAddhatBtton.gameObject.activeSelf);
        Assert.False(Menu.openFloorButton.gameObject.activeSelf);
        Run("press ShopMenuController.OnPressOpenShopButton");
        Assert.Equal(Shop.ShopState.ShopClosed, Floor.currentShopState);
        Assert.Equal(0, Floor.numberOfTimesFloorOpened);
    }

    [Fact]
    public void TheAdStocksAnUnlockedHatWhenALockedOneComesFirst()
    {
        CostumeManager.UnlockCostumeWithID(Costume.ID.Costume03);
        EnterShop(level: 2);
        // Hat 1, first on the floor, is locked; Hat 3 after it is not.
        Hat(Costume.ID.Costume01).LockCostume();
        Run("press ShopMenuController.OnPressAdAddhat");
        // The ad passes over the locked Hat 1 and stocks 20 of Hat 3; the tuple checks both stocks
        // in one assert.
        Assert.Equal((0, 20), (Hat(Costume.ID.Costume01).stockLevel, Hat(Costume.ID.Costume03).stockLevel));
    }

    [Fact]
    public void TheAdSkipsTheWaitAndAdsAndTheCoinDoublerMultiplyTheSales()
    {
        // Set before EnterShop, so the doubler is in effect from the launch and the income of 200
        // shows as 200x2.
        ObscuredPrefs.SetBool("HasPurchasedCoinDoubler", true);
        EnterShop();
        StockAndOpen();
        Assert.Contains("incomeText: 200x2", Texts());
        // The skip ad ends the selling wait at once, and the award shows the doubled 400.
        Run("press ShopMenuController.OnPressWatchAdsToSkipWait");
        Frames(2);
        Assert.Equal(Shop.ShopState.ShopIsWaitingForCollection, Floor.currentShopState);
        Assert.Contains("awardButtonText: 400", Texts());
        Run("press ShopMenuController.OnPressWatchAdsToDoubleAds");
        Frames(2);
        Assert.Contains("awardButtonText: 400x2", Texts());
        // The triple ad replaces the double and does not stack on it, so the award reads 400x3.
        Run("press ShopMenuController.OnPressWatchAdsToTripleAds");
        Frames(2);
        Assert.Contains("awardButtonText: 400x3", Texts());
        Assert.False(Menu.incomeAdsButtonHolder.activeSelf);
        Run("press ShopMenuController.OnPressCollectButton");
        // The 1200 paid is 200 × 2 for the doubler × 3 for the ad.
        Assert.Equal(1200, GameManager.Coin);
    }

    [Fact]
    public void AnUpgradedFloorCostsItsCoinsAndItsBenefitSellsFaster()
    {
        // opened: 1 meets the requirement of one opening, and 100 coins cover the cost of 50.
        EnterShop(coins: 100, opened: 1);
        Run("press ShopMenuController.OnPressUpgradeButton");
        string texts = Texts();
        Assert.Contains("requirementText: Open Floor 1: 1/1", texts);
        Assert.Contains("upgradeCostCoinText: 50", texts);
        Assert.Contains("benefitText: Sell hats 20% faster", texts);
        Run("press UpgradeMenuInteriorController.OnPressUpgradeButton");
        Frames(90);
        Assert.Equal(1, Floor.floorLevel);
        Assert.Equal(50, GameManager.Coin);
        StockAndOpen();
        // 20% faster: 48 is 60 × 0.8, which fits the level 0 sale in the first test ending between
        // 30 and 60 seconds.
        Assert.Equal(48, Floor.fullSellingTime);
    }

    [Fact]
    public void AFloorUpgradeWaitsForItsRequirementsAndCoins()
    {
        EnterShop();
        Run("press ShopMenuController.OnPressUpgradeButton");
        UpgradeMenuInteriorController upgrade = Find<UpgradeMenuInteriorController>();
        Assert.Contains("requirementText: Open Floor 1: 0/1", Texts());
        // With no opening yet, the requirement reads 0/1 and the coin button is not enabled.
        Assert.False(Enabled(upgrade.upgradeButtonCoin));
        StockAndOpen();
        Run("press ShopMenuController.OnPressUpgradeButton");
        // One opening meets the requirement, so the button is enabled even though there are 0
        // coins for the cost of 50.
        Assert.True(Enabled(upgrade.upgradeButtonCoin));
        Run("press UpgradeMenuInteriorController.OnPressUpgradeButton");
        Frames(90);
        // Pressing it with 0 coins changes nothing: the level and the coins both stay at 0.
        Assert.Equal(0, Floor.floorLevel);
        Assert.Equal(0, GameManager.Coin);
    }

    [Fact]
    public void UpgradesInGemsThenCoinsAddAStoreyThatTheElevatorReaches()
    {
        // Saved before the launch as part of the state these two upgrades start from.
        PlayerPrefs.SetInt("NumberOfMissionCompleted", 2);
        EnterShop(coins: 400, gems: 10, level: 2, opened: 3);
        Run("press ShopMenuController.OnPressUpgradeButton");
        Assert.Contains("upgradeCostGemText: 10", Texts());
        Run("press UpgradeMenuInteriorController.OnPressUpgradeButton");
        Frames(90);
        Assert.Equal(3, Floor.floorLevel);
        // The gem upgrade takes all 10 gems and leaves the 400 coins untouched.
        Assert.Equal((0, 400), (GameManager.Gem, GameManager.Coin));
        Run("press ShopMenuController.OnPressUpgradeButton");
        // At level 3 the next upgrade is in coins and shows 4/4 floor upgrades.
        Assert.Contains("requirementText: Floor upgrades: 4/4", Texts());
        Run("press UpgradeMenuInteriorController.OnPressUpgradeButton");
        Frames(200);
        Assert.Equal(4, Floor.floorLevel);
        // Level 4 adds a storey: the tower level goes from 0 to 1 and maxLife becomes 6; 200
        // frames cover the longer build.
        Assert.Equal(1, GameManager.instance.shopTowerInstance.currentTowerLevel);
        Assert.Equal(6, GameManager.instance.maxLife);
        // On the lower storey with one above it only up is enabled, and after going up only down
        // is.
        Assert.True(Enabled(Menu.upButton) && !Enabled(Menu.downButton));
        Run("press ShopMenuController.OnPressUpButton");
        Frames(30);
        Assert.Contains("floorNameText: Floor 2", Texts());
        Assert.True(!Enabled(Menu.upButton) && Enabled(Menu.downButton));
        Run("press ShopMenuController.OnPressDownButton");
        Frames(30);
        Assert.Contains("floorNameText: Floor 1", Texts());
    }

    [Fact]
    public void AHatUpgradesOnceItsQuotaIsSoldAndThenWaitsForTheNext()
    {
        // Seven of Hat 1 already sold, saved before the launch; the level 0 quota shows as 5.
        Hat(Costume.ID.Costume01).numberOfHatsSold = 7;
        Hat(Costume.ID.Costume01).SaveProgress();
        EnterShop(coins: 60);
        Run("press CostumeContentController.OnPressImageButton");
        Frames(30);
        Assert.Contains("requirementText: Hat 1 sold 7/5", Texts());
        Run("press UpgradeCostumeController.OnPressUpgradeButton");
        Frames(90);
        CostumeInfo hat = Hat(Costume.ID.Costume01);
        // The upgrade uses up the quota, so 7 − 5 = 2 sold carry toward the next quota of 10, and
        // 60 coins less the cost leave 10, so the cost was 50.
        Assert.Equal((1, 2, 10), (hat.costumeLevel, hat.numberOfHatsSold, GameManager.Coin));
        Assert.Contains("requirementText: Hat 1 sold 2/10", Texts());
        // At 2/10 the button is disabled, and a second press leaves the level at 1.
        Assert.False(Enabled(Find<UpgradeCostumeController>().upgradeButton));
        Run("press UpgradeCostumeController.OnPressUpgradeButton");
        Frames(90);
        Assert.Equal(1, hat.costumeLevel);
    }

    [Fact]
    public void HatsAreBrowsedEquippedAndUnequipped()
    {
        CostumeManager.UnlockCostumeWithID(Costume.ID.Costume03);
        EnterShop(level: 2);
        Run("press CostumeContentController.OnPressImageButton");
        UpgradeCostumeController panel = Find<UpgradeCostumeController>();
        Assert.Equal("Hat 1", panel.nameText.text);
        Run("press UpgradeCostumeController.OnPressRightButton");
        // With Hats 1 and 3 unlocked, right goes from 1 to 3 and wraps back to 1.
        Assert.Equal("Hat 3", panel.nameText.text);
        Run("press UpgradeCostumeController.OnPressRightButton");
        Assert.Equal("Hat 1", panel.nameText.text);
        Run("press UpgradeCostumeController.OnPressLeftButton");
        // Left from Hat 1 wraps to Hat 3, which is then equipped and saved as MainCostume 3.
        Run("press UpgradeCostumeController.OnPressEquipButton");
        Assert.Equal(3, PlayerPrefs.GetInt("MainCostume"));
        Assert.True(panel.unEquipButton.activeSelf);
        Run("press UpgradeCostumeController.OnPressUnEquipButton");
        // Unequipping leaves no main costume and brings the equip button back.
        Assert.Equal(Costume.ID.CostumeNone, CostumeManager.GetMainCostumeID());
        Assert.True(panel.equipButton.activeSelf);
    }

    [Fact]
    public void ANewHatsPageStopsItsSpinningOnceClosed()
    {
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressPlayButton");
        Frames(150);
        // A drag from (500,500) to (500,400) shoots, so a run is under way when the hat is won.
        Run("touch down 500 500");
        Run("touch up 500 400");
        // Hat 3 won in the run: its page plays in and is closed.
        CostumeManager.IncreaseCostumeStock(Hat(Costume.ID.Costume03));
        Frames(60);
        Run("press UnlockPageController.OnPressCloseButton");
        Frames(30);
        // The sixth object of the unlock page is sampled twice, 30 frames apart; an equal rotation
        // means it has stopped turning after the close.
        Transform spin = GameManager.instance.canvasMgrInstance.unlockCostumePageInstance.objects[5];
        Quaternion angle = spin.rotation;
        Frames(30);
        Assert.Equal(angle, spin.rotation);
    }

    /// <summary>A save past the mission and order tutorials; the first order set asks for 3 of Hat 1 for 5 gems.</summary>
    void OpenOrders()
    {
        PlayerPrefs.SetInt("TutorialMissionProgress", 2);
        PlayerPrefsX.SetBool("CustomerOrderTutorial", true);
        EnterShop();
        // The speech bubble opens the customer order menu.
        Run("press ShopMenuController.OnPressSpeechBubble");
        Frames(30);
    }

    /// <summary>Hat 1 won in a run: into stock, and to the orders waiting for it.</summary>
    static void WinHat() => CostumeManager.IncreaseCostumeStock(Hat(Costume.ID.Costume01));

    [Fact]
    public void HatsComingInFillTheOrderAndItsGemsAreCollectedOnce()
    {
        OpenOrders();
        CustomerOrderMenuController orders = Find<CustomerOrderMenuController>();
        Assert.Contains("progressText: 0/3", Texts());
        Assert.Contains("rewardText: 5", Texts());
        // At 0/3 the collect button is not enabled.
        Assert.False(Enabled(orders.collectButton));
        // Each win adds one to the stock and one to the order's progress.
        for (int i = 0; i < 3; i++) WinHat();
        Assert.Equal(3, Hat(Costume.ID.Costume01).stockLevel);
        // Reopening through the bubble shows the refreshed 3/3.
        Run("press ShopMenuController.OnPressSpeechBubble");
        Frames(30);
        Assert.Contains("progressText: 3/3", Texts());
        Assert.True(Enabled(orders.collectButton));
        Run("press CustomerOrderMenuController.OnPressCollectButton");
        Assert.Equal(5, GameManager.Gem);
        // Collecting pays the 5 gems and hides the button, and the collected flag is still set
        // after a relaunch.
        Assert.False(orders.collectButton.gameObject.activeSelf);
        Launch();
        Assert.True(GameManager.instance.customerOrderManagerInstance.isRewardCollected);
    }

    [Fact]
    public void OrdersStartOverByTheResetButtonAndAtMidnight()
    {
        OpenOrders();
        WinHat();
        // Reset zeroes the progress even though one hat was already counted.
        Run("press CustomerOrderMenuController.OnPressResetButton");
        Assert.Contains("progressText: 0/3", Texts());
        WinHat();
        Run("press ShopMenuController.OnPressSpeechBubble");
        Assert.Contains("progressText: 1/3", Texts());
        // Midnight comes.
        GameManager.instance.customerOrderManagerInstance.timeRemaining = 0.01f;
        Frames(2);
        Assert.Contains("progressText: 0/3", Texts());
        // The reset reaches the order data as well as the text.
        Assert.Equal(0, GameManager.instance.customerOrderManagerInstance.customerOrderList[0].progressAmount);
    }

    [Fact]
    public void TheBannerShowsEachOrderOfASetLargerThanTheLastOne()
    {
        PlayerPrefs.SetInt("TutorialMissionProgress", 2);
        PlayerPrefsX.SetBool("CustomerOrderTutorial", true);
        CostumeManager.UnlockCostumeWithID(Costume.ID.Costume02);
        LaunchPastTutorials();
        CustomerOrderManager orders = GameManager.instance.customerOrderManagerInstance;
        Run("press GameManager.ReadyToPlay");
        // The first set has one order, so the banner's second hat holder stays hidden.
        Assert.False(orders.customerOrderBannerInstance.hatholderObjList[1].activeSelf);
        // The first set's reward collected, midnight brings the second set, of two orders.
        orders.numberOfCustomerOrderCompleted = 1;
        orders.isRewardCollected = true;
        orders.timeRemaining = 0.01f;
        Frames(2);
        Run("press CanvasManager.OnPressPauseButton");
        // The pause menu lists the new set, and progressTextList1, the second order's line, starts
        // at 0/3.
        Assert.Contains("progressTextList1: 0/3", Texts());
    }
}
