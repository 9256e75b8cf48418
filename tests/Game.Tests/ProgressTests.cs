/*
 * End-to-end tests of missions, the soccer special event, the free gift with its special table,
 * capsules and the character collection, each driving the game through play commands from
 * GameTest. Progress is seeded by writing PlayerPrefs or ObscuredPrefs, or by calling managers,
 * before LaunchPastTutorials or LaunchWithMission, whose restart makes the game read that save.
 * Seeding must therefore come before the launch meant to read it. A run goes in a fixed order:
 * StartRun presses ready and shoots, Sink puts target balls into a hole, and EndRun drops the
 * player and refuses the continue so the run's earnings are paid. Some tests call Launch again to
 * check what the save kept.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Missions, the special event, the free gift and its special table, capsules, characters.</summary>
public class ProgressTests : GameTest
{
    /// <summary>A later save: both tutorial missions paid, the given mission in the third slot.</summary>
    void LaunchWithMission(string mission)
    {
        // These keys must be written before the launch inside LaunchPastTutorials, which makes the
        // game read them; MissionSlot2 is the third slot because slots are numbered from 0.
        PlayerPrefs.SetInt("TutorialMissionProgress", 2);
        PlayerPrefs.SetString("MissionSlot2", mission);
        LaunchPastTutorials();
    }

    void Shoot()
    {
        // A vertical drag of 300 pixels, then a release; the 30 frames let the shot play out
        // before the next command runs.
        Run("touch down 500 500");
        Run("touch move 500 800");
        Run("touch up 500 800");
        Frames(30);
    }

    void StartRun()
    {
        Run("press GameManager.ReadyToPlay");
        Frames(150);
        Shoot();
    }

    /// <summary>Sinks balls of the type (without a hat, whose unlock page would pause the run) into the hole.</summary>
    void Sink(int count, Ball.Type type = Ball.Type.Normal, string hole = "Hole")
    {
        // The loop has no cap: it keeps pressing SpawnTables until a ball of the type that is not
        // yet counted and has no costume appears.
        for (int i = 0; i < count; i++)
        {
            TargetBall ball;
            // The player's ball rolling on passes the spawn triggers, which build the next tables.
            while ((ball = Object.FindObjectsOfType<TargetBall>().FirstOrDefault(b => b.ballType == type && !b.counted && b.costumeInfo == null)) == null)
                Run("press CourseManager.SpawnTables");
            // The rename lets the enter command address this one ball; the filter on counted is
            // what keeps a ball already sunk from being picked again.
            ball.name = "Sunk";
            Run("enter " + hole + " Sunk");
        }
    }

    /// <summary>
    /// The event ball is a Soccer ball, and its hole is the one under the spawned SoccerTable
    /// clone, not the default Hole.
    /// </summary>
    void SinkEventBall() => Sink(1, Ball.Type.Soccer, "SoccerTable(Clone)/Hole");

    /// <summary>The ball falls off the table; the continue is refused, and what the run earned is paid.</summary>
    void EndRun()
    {
        // Entering BelowGround is the fall off the table; the 90 frames bring up the continue
        // menu, the reject press declines it, and the 300 frames let the payout finish.
        Run("enter BelowGround Player");
        Frames(90);
        Run("press ContinueMenuController.OnPressRejectButton");
        Frames(300);
    }

    [Fact]
    public void ARunMeetingAMissionsTargetCompletesItAndPaysItOnceWithTheHatBonus()
    {
        // Hat 1 at level 2 runs its third ability: mission coins +50 %.
        CostumeManager.UpgradeCostume(Costume.ID.Costume01, 0);
        CostumeManager.UpgradeCostume(Costume.ID.Costume01, 0);
        CostumeManager.SetMainCostume(Costume.ID.Costume01);
        // The costume calls come before this launch so that the restarted game reads the upgraded,
        // equipped hat.
        LaunchWithMission("MissionCollectGem");
        Mission mission = Find<MissionDropBall>();
        int target = mission.successAmount;
        Assert.Contains($"missionDescriptionText: Sink {target} balls in one run", Texts());
        StartRun();
        Sink(target - 1);
        Assert.False(mission.isCompleted);
        Assert.Contains($"missionCountText: {target - 1}/{target}", Texts());
        Sink(1);
        Assert.Contains("missionCountText: Completed", Texts());
        int coins = GameManager.Coin;

        EndRun();
        // The mission pays 25 coins, and the hat's +50 % adds 25 × 0.5 = 12.5, which is paid as
        // 12.
        Assert.Equal(coins + 25 + 12, GameManager.Coin);
        Assert.Contains("coinText: " + GameManager.Coin, Texts());
        // Once it is paid, no mission is left completed, yet the count of missions completed is 1.
        Assert.False(GameManager.instance.missionManagerInstance.IsAnyMissionCompleted());
        Assert.Equal(1, GameManager.instance.missionManagerInstance.GetNumberOfMissionCompleted());
        // The prefix 00:09:5 allows between 9:50 and 9:59 left of the ten-minute wait, which began
        // when the mission was paid.
        Assert.Contains("missionDescriptionText: New mission in 00:09:5", Texts());

        // Ten minutes on, the slot gets a mission not already in a slot.
        UnbiasedTime.Offset = TimeSpan.FromMinutes(10);
        Frames(1);
        Assert.DoesNotContain("New mission in", Texts());
        // Three distinct Mission objects show that the emptied slot holds a mission again.
        Assert.Equal(3, Object.FindObjectsOfType<Mission>().Distinct().Count());
    }

    [Fact]
    public void ATimedMissionStopsCountingWhenItsTimeRunsOut()
    {
        LaunchWithMission("MissionDropBallTimed");
        var timed = Find<MissionDropBallTimed>();
        StartRun();
        Sink(1);
        Assert.Equal(1, timed.progressAmount);
        // 00:00:5 means 50 to 59 seconds are left, so the timed mission lasts under a minute.
        Assert.Contains("missionTimerText: 00:00:5", Texts());

        // The test counts on 3600 frames to outlast a timer of under a minute.
        Frames(60 * 60);
        Assert.DoesNotContain("missionTimerText", Texts());
        Sink(1);
        // Progress stays at 1 after the timer ends, so the second sink was not counted.
        Assert.Equal(1, timed.progressAmount);
        Assert.False(timed.isCompleted);
    }

    [Fact]
    public void ProgressOfATotalMissionIsKeptForTheNextStart()
    {
        LaunchWithMission("MissionDropBallTotal");
        StartRun();
        Sink(2);
        // Launch restarts the game on the same save, so only what the game wrote to it comes back,
        // here the two sinks.
        Launch();
        var total = Find<MissionDropBallTotal>();
        Assert.Equal(2, total.progressAmount);
        Assert.Contains($"missionCountText: 2/{total.successAmount}", Texts());
        // A mission of one run starts that run over.
        Assert.Equal(0, Find<MissionDropBall>().progressAmount);
    }

    [Fact]
    public void SinkingTheEventBallRaisesItsProgressAndPaysTheRewardOnceAfterTheRun()
    {
        LaunchPastTutorials();
        StartRun();
        SinkEventBall();
        // Progress rises as soon as the ball sinks, but the coins are paid only after the run
        // ends.
        Assert.Equal(1, Find<SpecialEventController>().progressAmount);
        int coins = GameManager.Coin;

        EndRun();
        // The extra 200 frames let the event page come up and show progressText.
        Frames(200);
        Assert.Contains("progressText: Soccer balls sunk: 1", Texts());
        Assert.Equal(coins + 100, GameManager.Coin);

        // After a restart the progress is still 1 and CheckShouldReward is false, so the 100 coins
        // are not paid a second time.
        Launch();
        Assert.Equal(1, Find<SpecialEventController>().progressAmount);
        Assert.False(GameManager.instance.specialEventManagerInstance.CheckShouldReward());
    }

    [Fact]
    public void CrossingTheLastThresholdsGivesTheHatAndTheCharacter()
    {
        // Progress 4, with reward 0 marked as already paid, so one more event ball brings progress
        // to 5 and crosses the remaining thresholds.
        PlayerPrefs.SetInt("SpecialEventProgressWorldCup2018", 4);
        PlayerPrefs.SetInt("SpecialEventRewardWorldCup20180", 1);
        LaunchPastTutorials();
        StartRun();
        SinkEventBall();
        EndRun();
        Frames(300);
        Assert.Contains("nameText: Hat 12", Texts());
        Assert.True(CostumeManager.IsCostumeUnlocked(Costume.ID.Costume12));
        // The hat's unlock page must be closed before the character's page shows; closing that one
        // too ends the chain at game over.
        Run("press UnlockPageController.OnPressCloseButton");
        Frames(300);
        Assert.True(CharacterManager.IsCharacterIDUnlocked(Character.ID.CharacterBall07));
        Run("press UnlockCharacterPageController.OnPressCloseButton");
        Frames(60);
        Assert.Null(GameManager.instance.specialEventManagerInstance.GetTheNextRewardToExecute());
        Assert.Equal(GameManager.GameState.GameOverState, GameManager.CurrentState);
    }

    [Fact]
    public void AnEventNotStartedCountsDownAndItsBallDoesNotCount()
    {
        LaunchPastTutorials();
        var soccer = Find<SpecialEventController>();
        StartRun();
        // The clock turned back before the event's start, its tables already on the course.
        UnbiasedTime.Offset = DateTime.Parse(soccer.startDate) - DateTime.Now - TimeSpan.FromDays(1);
        Assert.True(soccer.isEventInactiveAndCountingDown);
        SinkEventBall();
        // A ball sunk while the event is still waiting to start leaves progress at 0.
        Assert.Equal(0, soccer.progressAmount);
        Run("press CanvasManager.OnPressEventButton");
        Frames(30);
        // The clock sits one day before the start, less the time the test has run, so the
        // countdown reads 23:59 and some seconds.
        Assert.Contains("countdownText: Starts in 23:", Texts());
    }

    [Fact]
    public void TheFreeGiftOpensACapsuleOnTheSpecialTableThenWaitsAnHour()
    {
        LaunchPastTutorials();
        Run("press FreeGiftController.OnPressCollectFreeGift");
        Frames(120);
        // Collecting the free gift sends the game to the special table, not to a normal run.
        Assert.Equal(GameManager.GameState.SpecialTableState, GameManager.CurrentState);
        Shoot();
        // The player ball is made to hit the blue capsule; the tap and the 200 frames that follow
        // carry the capsule's opening through.
        Run("collide CapsuleBlue(Clone) Player");
        Frames(30);
        Run("touch down 500 500");
        Run("touch up 500 500");
        Frames(200);
        // The first special table's capsule gives coins.
        Assert.Contains(GameManager.Coin, new[] { 50, 100, 150 });
        Run("press CapsuleUnlockingController.OnPressedOkButton");
        Frames(60);
        // The continue costs 5 gems, and a save with no gems is refused it.
        Assert.Contains("continueCostText: 5", Texts());
        Run("press ContinueFreeGiftMenuController.OnPressPayCoinToContinue");
        Assert.Contains("feedbackText: Not enough gems", Texts());
        // The hour's wait, 3600 seconds, began at the collection, so only the time the steps took
        // has passed: 3500 to 3600 seconds remain.
        Assert.InRange(Find<FreeGiftController>().GetRemainingTimeToFreeGift(), 3500, 3600);
    }

    [Fact]
    public void TheFreeGiftContinueCostsGemsAndOpensOneCapsuleARound()
    {
        // Seven gems, so paying the continue's 5 leaves 2, as asserted below.
        ObscuredPrefs.SetInt("GemCollected", 7);
        LaunchPastTutorials();
        Run("press FreeGiftController.OnPressCollectFreeGift");
        Frames(120);
        Run("collide CapsuleBlue(Clone) Player");
        Frames(30);
        // A second capsule hit in the same round opens nothing.
        Run("collide CapsuleRed(Clone) Player");
        Assert.NotNull(GameObject.Find("CapsuleRed(Clone)"));
        Run("touch down 500 500");
        Run("touch up 500 500");
        Frames(200);
        Run("press CapsuleUnlockingController.OnPressedOkButton");
        Frames(60);

        Run("press ContinueFreeGiftMenuController.OnPressPayCoinToContinue");
        Frames(60);
        Assert.Equal(2, GameManager.Gem);
        // After paying, no unlock page is open until a capsule is hit in the new round, which
        // opens one again: one capsule per round.
        Assert.False(GameManager.instance.canvasUnlockPage.activeSelf);
        Run("collide CapsuleRed(Clone) Player");
        Assert.True(GameManager.instance.canvasUnlockPage.activeSelf);
    }

    [Fact]
    public void ACapsuleBoughtWithCoinsOpensForACharacterAndTheGoldOneNeedsGems()
    {
        // 1200 coins buy two capsules at 500 each: 1200 goes to 700, then to 200.
        ObscuredPrefs.SetInt("CoinCollected", 1200);
        ObscuredPrefs.SetInt("NumberOfSpecialTablePlayed", 1);
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressMarketplaceButton");
        Frames(30);
        // Capsule 3 is the gold one, which needs gems; with none, no unlock page opens.
        Run("press IAPShopPageManager.OnPressBuyCapsule 3");
        Assert.False(GameManager.instance.canvasUnlockPage.activeSelf);

        Run("press IAPShopPageManager.OnPressBuyCapsule 0");
        Assert.Equal(700, GameManager.Coin);
        Frames(30);
        Run("touch down 500 500");
        Run("touch up 500 500");
        Frames(200);
        // The second table's first capsule gives a character.
        Assert.Equal(2, CharacterManager.GetCharacterBallInfoList().Count(c => CharacterManager.IsCharacterIDUnlocked(c.characterID)));
        // Once its page is closed, another one can be bought in the same visit.
        Run("press CapsuleUnlockingController.OnPressedOkButton");
        Run("press IAPShopPageManager.OnPressBuyCapsule 0");
        Assert.Equal(200, GameManager.Coin);
        Assert.True(GameManager.instance.canvasUnlockPage.activeSelf);
    }

    [Fact]
    public void ACapsulesCharacterAlreadyOwnedPaysItsTiersCoinsOnce()
    {
        // With every character owned, the capsule's character is a duplicate and pays coins; the
        // 500 coins go on the capsule, so the balance is the payout alone, e.g. 100 × (1 + 1) =
        // 200 for a Rare.
        CharacterManager.UnlockAllCharacters();
        ObscuredPrefs.SetInt("CoinCollected", 500);
        ObscuredPrefs.SetInt("NumberOfSpecialTablePlayed", 1);
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressMarketplaceButton");
        Frames(30);
        Run("press IAPShopPageManager.OnPressBuyCapsule 0");
        Frames(30);
        Run("touch down 500 500");
        Run("touch up 500 500");
        Frames(300);
        // 100 coins for a common character, 200 for a rare one, 300 for an epic one.
        string rarity = Find<CapsuleUnlockingController>().rarityText.text;
        Assert.Equal(100 * (1 + Array.IndexOf(new[] { "Common", "Rare", "Epic" }, rarity)), GameManager.Coin);
    }

    [Fact]
    public void TheCollectionShowsTheCharactersAndEquipsAnUnlockedOne()
    {
        CharacterManager.UnlockCharacterWithID(Character.ID.CharacterBall05);
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressCharacterButton");
        Frames(60);
        string texts = Texts();
        // 2/7 counts the starting character and Ball 5 out of seven; locked characters show ???.
        Assert.Contains("progressText: 2/7", texts);
        Assert.Contains("nameText: Ball 5", texts);
        Assert.Contains("nameText: ???", texts);

        // The unlocked characters come first: Ball 5 is the second card.
        Run("press CharacterContentController.OnPressEquipButton@2");
        Frames(30);
        Assert.Equal(Character.ID.CharacterBall05, CharacterManager.GetMainCharacterID());
        // The character is still equipped after a restart, so it was written to the save.
        Launch();
        Assert.Equal(Character.ID.CharacterBall05, CharacterManager.GetMainCharacterID());

        // Ball 3 unlocked while the collection is open (as a capsule does): the cards' refresh shows it,
        // the counts take it in, and equipping it (the fourth card) clears it as new.
        Run("press CanvasManager.OnPressCharacterButton");
        Frames(60);
        CharacterManager.UnlockCharacterWithID(Character.ID.CharacterBall03);
        // Any equip press refreshes the cards; after it, Ball 3's icon is drawn white and the
        // unlocked count includes it.
        Run("press CharacterContentController.OnPressEquipButton@1");
        Assert.Equal(Color.white, Object.FindObjectsOfType<CharacterContentController>()[3].iconImage.color);
        Assert.Equal(3, CharacterManager.NumberOfCharacterUnlocked);
        Run("press CharacterContentController.OnPressEquipButton@4");
        Assert.Equal(Character.ID.CharacterBall03, CharacterManager.GetMainCharacterID());
        Assert.Equal(0, CharacterManager.instance.numberOfIsNew);
    }

    [Fact]
    public void TheMenusCharacterCardsEquipAndRefreshTheCollection()
    {
        CharacterManager.UnlockCharacterWithID(Character.ID.CharacterBall03);
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressCharacterButton");
        Frames(30);
        // Backing out of the panel first means the press below reaches the settings menu's own
        // character cards.
        Run("press CharacterPanelController.OnPressBackButton");
        Frames(30);
        Run("press CanvasManager.OnPressSettingButton");
        Frames(30);
        var menu = Find<CharacterMenuController>();
        // The press calls the menu card's method directly, not through play's press command.
        menu.GetComponentsInChildren<CharacterContentController>().First(c => c.characterID == Character.ID.CharacterBall03).OnPressEquipButton();
        Frames(1);
        Assert.Equal(Character.ID.CharacterBall03, CharacterManager.GetMainCharacterID());
        // The panel is inactive now, so its cards are found with includeInactive true; the
        // checkmark on its Ball 3 card shows that the menu's equip refreshed the panel too.
        var panelCard = GameManager.instance.canvasMgrInstance.characterPanelInstance.gameObject.GetComponentsInChildren<CharacterContentController>(true)
            .First(c => c.characterID == Character.ID.CharacterBall03);
        Assert.True(panelCard.checkmarkImage.activeSelf);
    }
}
