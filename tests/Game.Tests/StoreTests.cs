/*
 * xUnit tests of purchases, settings and start-up services, driven through the game's own handlers
 * with Run. Buy sets StandInStore.PayNextPurchase before each press, so the store completes or
 * fails that purchase, and then waits a few frames for its callbacks. Several tests write prefs,
 * files, prices or environment variables before LaunchPastTutorials, because the game reads them
 * at launch. They call Launch again to check that a choice was saved. Prices and environment
 * values set for a test are removed in finally blocks, so later tests start without them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    void OpenStore()
    {
        Run("press CanvasManager.OnPressMarketplaceButton");
        Frames(30);
    }

    void Buy(string press, bool paid)
    {
        StandInStore.PayNextPurchase = paid;
        Run(press);
        Frames(10);
    }

    [Fact]
    public void TheStoreShowsPricesAndAnUnpaidPurchaseShowsTheFailurePage()
    {
        LaunchPastTutorials();
        OpenStore();
        Assert.Contains("coinInAppCostsText0: $0.99", Texts());
        Buy("press IAPShopPageManager.OnPressBuyCoinButton 0", false);
        Assert.Contains("titleText: Purchase Failed", Texts());
        // Coin pack 0 is listed at $0.99; left unpaid, it shows the failure page and adds no
        // coins.
        Assert.Equal(0, GameManager.Coin);
    }

    [Fact]
    public void PaidPurchasesGiveTheirItemsAndOneTimeItemsAreRemembered()
    {
        LaunchPastTutorials();
        OpenStore();
        Buy("press IAPShopPageManager.OnPressBuyGemButton 1", true);
        // Gem pack 1 gives 450 gems.
        Assert.Equal(450, GameManager.Gem);
        Buy("press IAPShopPageManager.OnPressPurchaseCoinDoubler", true);
        Assert.True(Purchaser.HasPurchasedCoinDoubler);
        // After a relaunch the doubler and the gems are both still there, so both were saved.
        Launch();
        Assert.True(Purchaser.HasPurchasedCoinDoubler);
        Assert.Equal(450, GameManager.Gem);
    }

    [Fact]
    public void APurchaseAfterARestoreStillRunsItsCallback()
    {
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressSettingButton");
        Run("press SettingManager.OnPressRestorePurchaseButton");
        Frames(5);
        // The restore finishes within five frames and takes its overlay down.
        Assert.False(Find<SettingManager>().purchaseOverlay.gameObject.activeSelf);
        Run("press SettingManager.OnPressCloseButton");
        OpenStore();
        Buy("press IAPShopPageManager.OnPressBuyCoinButton 0", true);
        // Coin pack 0, paid after the restore, still credits 3000 coins.
        Assert.Equal(3000, GameManager.Coin);
    }

    [Fact]
    public void TheSaleTimerStartsOnce()
    {
        LaunchPastTutorials();
        Run("press Purchaser.StartSpecialOfferSaleTimerNow");
        string end = PlayerPrefs.GetString("TimeEndSale");
        UnbiasedTime.Offset = TimeSpan.FromHours(1);
        Run("press Purchaser.StartSpecialOfferSaleTimerNow");
        // The first start stores TimeEndSale, and starting again an hour later leaves it
        // unchanged.
        Assert.Equal(end, PlayerPrefs.GetString("TimeEndSale"));
        OpenStore();
        // One hour in, the timer shows 70:59, which fits a sale of 72 hours from the first start:
        // 72 − 1 = 71 hours, shown as just under 70:59.
        Assert.Contains("specialBundleTimerText: Ends in 70:59:", Texts());
    }

    [Fact]
    public void ACapsuleBoughtWhileOneCantBeShownTakesNothing()
    {
        LaunchPastTutorials();
        OpenStore();
        Run("press IAPShopPageManager.OnPressBuyCapsule 1");
        // With no coins, capsule 1 opens no capsule page.
        Assert.Null(Find<CapsuleUnlockingController>());
        Run("press GameManager.ExtraCoinExcludeThisGameCoin 1200");
        Run("press IAPShopPageManager.OnPressBuyCapsule 0");
        // After 1200 coins are added, capsule 0 costs 500 and leaves 700, and its page opens.
        Assert.Equal(700, GameManager.Coin);
        Assert.NotNull(Find<CapsuleUnlockingController>());
        Run("press IAPShopPageManager.OnPressBuyCapsule 0");
        // A second buy while that page is up takes no coins.
        Assert.Equal(700, GameManager.Coin);
    }

    [Fact]
    public void TheSubscriptionPanelShowsTheRegisteredPriceAndSubscribes()
    {
        // Registered before the launch, which reads it, and removed in finally; the panel still
        // shows the price afterwards.
        StandInStore.Prices[CONSTANTS.STORE_SUBSCRIPTION] = 4.99m;
        try
        {
            LaunchPastTutorials();
            Frames(2);
        }
        finally
        {
            StandInStore.Prices.Remove(CONSTANTS.STORE_SUBSCRIPTION);
        }
        Run("press GameManager.ShowSubscriptionPanel");
        Frames(30);
        Assert.Contains("subscriptionButtonWeeklyPriceText: $4.99 per week", Texts());
        Buy("press SubscriptionPanelController.OnPressPurchaseSubscription", false);
        Assert.Contains("titleText: Purchase Failed", Texts());
        Buy("press SubscriptionPanelController.OnPressPurchaseSubscription", true);
        Assert.True(Purchaser.IsSubscriptionActive);
        // An active subscription makes Hat 13 the main costume.
        Assert.Equal(Costume.ID.Costume13, CostumeManager.GetMainCostumeID());
    }

    [Fact]
    public void ChangingTheLanguageTranslatesTheTextsAndIsRemembered()
    {
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressSettingButton");
        Run("press SettingManager.OnPressLanguageButton");
        // Dropdown value 1 picks Chinese; the mission text changes at once, and the relaunch keeps
        // the language.
        Run("press UnityEngine.UI.Dropdown.set_value 1");
        Assert.Contains("missionDescriptionText: 一局内", Texts());
        Assert.Equal("Chinese", I2.Loc.LocalizationManager.CurrentLanguage);
        Launch();
        Assert.Contains("bestScoreText: 最高分：0", Texts());
    }

    [Fact]
    public void SwitchingMapRestartsOnTheOtherMapOnceAllowed()
    {
        PlayerPrefs.SetInt("MapPreference", (int)Themes.Name.Dungeon);
        LaunchPastTutorials();
        Assert.Equal("ShopTowerDungeon", Find<MapManager>().currentShopTowerManager.name);
        // Starting on Dungeon, the map button moves the next launch to Valley, but a second press
        // right after does not switch back.
        Run("press CanvasManager.OnPressMapButton");
        Launch();
        Assert.Equal("ShopTowerValley", Find<MapManager>().currentShopTowerManager.name);
        Run("press CanvasManager.OnPressMapButton");
        Launch();
        Assert.Equal("ShopTowerValley", Find<MapManager>().currentShopTowerManager.name);
    }

    [Fact]
    public void AcceptingTheTermsSignsInAndThePromptDoesNotReturn()
    {
        Run("press UILogin.TermsLinkButtonDelegate");
        // The terms button opens the link that GetTermsLink returns.
        Assert.Equal(Yodo1SdkManager.GetTermsLink(), Yodo1U3dUtils.Opened.Last());
        Run("press UILogin.StartGameButtonDelegate");
        Frames(2);
        // Starting the game dismisses the login prompt, and it stays away after a relaunch.
        Assert.DoesNotContain("Login:", Texts());
        Launch();
        Assert.DoesNotContain("Login:", Texts());
    }

    [Fact]
    public void WithTheBoxUntickedTheTermsPromptStays()
    {
        Host.Named("Login").GetComponentInChildren<Toggle>().isOn = false;
        Run("press UILogin.OnToggleValueChange False");
        Run("press UILogin.StartGameButtonDelegate");
        Frames(2);
        // With the box cleared the prompt stays up asking to agree, and the policy flag stays
        // false.
        Assert.Contains("Login: Agree", Texts());
        Assert.False(CanvasManager.IsShowPolicy);
    }

    [Fact]
    public void LeavingTheGameSchedulesTheReminders()
    {
        LaunchPastTutorials();
        Run("background");
        DateTime tomorrow10 = DateTime.Today.AddDays(1).AddHours(10);
        // The customer reminder is due at 10:00 tomorrow, within two seconds, and the play
        // reminder is scheduled as well.
        Assert.Contains(DeviceNotifications.Scheduled, n => n.message.StartsWith("A customer is here") && Math.Abs((n.fireTime - tomorrow10).TotalSeconds) < 2);
        Assert.Contains(DeviceNotifications.Scheduled, n => n.message == "Aim. Shoot. Find cool hats. Play now!");
        Run("foreground");
    }

    [Fact]
    public void TheCrossPromoPanelShowsGamesFromTheServerAndOpensTheirStorePage()
    {
        string www = Path.Combine(save, "www");
        Directory.CreateDirectory(www);
        // Each line holds a title, a store link, a video link and a fourth field that matches the
        // name of a video file written next to it.
        File.WriteAllText(Path.Combine(www, "CrossPromote.txt"), "Game One,https://apps.example/one,https://promo.example/one.mov,one\nGame Two,https://apps.example/two,https://promo.example/two.mov,two");
        File.WriteAllText(Path.Combine(www, "one.mov"), "video");
        File.WriteAllText(Path.Combine(www, "two.mov"), "video");
        // WWW_DIR points the game's fetches at this folder.
        Environment.SetEnvironmentVariable("WWW_DIR", www);
        PlayerPrefs.DeleteKey("LastUpdateText"); // the list is fetched on a day's first start
        try
        {
            LaunchPastTutorials();
            Frames(30);
            Assert.Contains("title: Game One", Texts());
            Assert.True(Find<CrossPromoVideoController>().videoPlayer.isPlaying);
            Run("press CrossPromoVideoController.OnPressPlayButton");
            // The play button opens the first game's store link.
            Assert.Equal("https://apps.example/one", Application.OpenedURLs.Last());
            File.Delete(Path.Combine(www, "CrossPromote.txt"));
            Launch();
            Frames(30);
            // With the list file deleted, the relaunch still shows the list's second game, so the
            // list kept from the first fetch is used.
            Assert.Contains("title: Game Two", Texts());
        }
        finally
        {
            // Cleared even when an assert fails, so later tests don't read from this folder.
            Environment.SetEnvironmentVariable("WWW_DIR", null);
        }
    }

    [Fact]
    public void AReachedFloorBenefitShortensTheFreeGiftWait()
    {
        LaunchPastTutorials();
        ShopTowerManager tower = Find<MapManager>().currentShopTowerManager;
        tower.currentTowerLevel = 2;
        tower.SaveProgress();
        var floor = (ShopFloorController)tower.shopFloor[2];
        floor.floorLevel = 1;
        // Tower level 2, with floor 2 at level 1, is saved and loaded by the relaunch, which sets
        // the countdown factor to 0.3.
        floor.SaveProgress();
        Launch();
        Frames(2);
        Assert.Equal(0.3f, GameManager.FasterCountdownForSpecialTable);
        Run("press FreeGiftController.OnPressCollectFreeGift");
        FreeGiftController gift = Find<FreeGiftController>();
        Assert.True(gift.freeGiftInEverySeconds > 0);
        // After collecting, the next wait starts 30% shorter: between 0.7 × the full wait − 2
        // seconds and 0.7 × the full wait.
        Assert.InRange(gift.timeRemainingInFloat, gift.freeGiftInEverySeconds * 0.7f - 2, gift.freeGiftInEverySeconds * 0.7f);
    }
}
