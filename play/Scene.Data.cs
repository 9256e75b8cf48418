// The scene's objects and data, in their plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildScene()
    {
        // The order matters. SpecialEvents sets worldCup and Course sets EventTables, which are
        // both read right after Course. Course also makes CapsulePrefabs before Canvases uses
        // them.
        Root<EventManager>("EventManager");
        Sound();
        Costumes();
        Characters();
        Store();
        SpecialEvents();
        Root<FirstTimeFlowManager>("FirstTimeFlowManager");
        MapManager map = Root<MapManager>("MapManager");
        Course(map);
        // The event controller and the soccer course manager share one array of tables.
        worldCup.tableDifficultyList = EventTables;
        ShopTowers(map);
        GameManager gm = Root<GameManager>("GameManager");
        gm.startingLife = 5;
        gm.maxLife = 5;
        Root<LocalNotificationController>("LocalNotification");
        Player();
        Canvases(gm);
        RunParts(); // run helper: the run's parts (play/Scene.Run.cs)
        StoreParts(); // store helper: subscription failure popup, cross-promo panel (play/Scene.Store.cs)
        Missions();
        MetaParts(); // meta helper: event rewards, character panel and menu (play/Scene.Meta.cs)
        CustomerOrders(Root<CustomerOrderManager>("CustomerOrderManager"));
    }

    static void Store()
    {
        Purchaser store = Root<Purchaser>("Purchaser");
        store.inAppProductID = new[] { CONSTANTS.STORE_FREE_CONTINUE, CONSTANTS.STORE_COIN_DOUBLER, CONSTANTS.STORE_UNLIMITED_MISSION, CONSTANTS.STORE_SPECIAL_BUNDLE_OFFER };
        store.coinsProductID = new[] { CONSTANTS.STORE_COIN_TIER_1, CONSTANTS.STORE_COIN_TIER_2, CONSTANTS.STORE_COIN_TIER_3, CONSTANTS.STORE_COIN_TIER_4 };
        store.gemsProductID = new[] { CONSTANTS.STORE_GEM_TIER_1, CONSTANTS.STORE_GEM_TIER_2, CONSTANTS.STORE_GEM_TIER_3 };
        store.durationForInitialSpecialBundleOffer = 72 * 3600; // seconds: a three-day offer
    }

    /// <summary>The soccer event: its tables on the course, sunk soccer balls as progress, three rewards.</summary>
    static void SpecialEvents()
    {
        SpecialEventManager events = Root<SpecialEventManager>("SpecialEventManager");
        // The only event, at index 0. Its progress counts soccer balls sunk, under the progress
        // event name.
        SpecialEventController soccer = Child<SpecialEventController>(events, "WorldCup");
        soccer.specialEvent = SpecialEvent.Type.WorldCup2018;
        soccer.specialEventIndex = 0;
        soccer.startDate = "2026-12-01 00:00:00";
        soccer.endDate = "2030-12-31 23:59:59";
        soccer.progressEventName = CONSTANTS.S_E_SOCCER_BALL_SINKED;
        worldCup = soccer;
        MyReward coins = Child<MyReward>(soccer, "RewardCoins");
        // Rewards unlock at 1, 3 and 5 balls sunk: 100 coins, then a hat, then a character.
        coins.rewardType = MyReward.Type.Coin; coins.rewardAmount = 100; coins.progressRequiredToBeRewarded = 1; coins.rewardDescription = "{0} Coins";
        RewardHat hat = Child<RewardHat>(soccer, "RewardHat");
        hat.rewardType = MyReward.Type.Costume; hat.rewardAmount = 1; hat.progressRequiredToBeRewarded = 3; hat.rewardDescription = "Hat 12";
        RewardCharacter ball = Child<RewardCharacter>(soccer, "RewardCharacter");
        ball.rewardType = MyReward.Type.Character; ball.rewardAmount = 1; ball.progressRequiredToBeRewarded = 5; ball.rewardDescription = "Ball 7";
        soccer.eventRewardList = new MyReward[] { coins, hat, ball };
        events.specialEventList = new[] { soccer };
    }

    /// <summary>The special-event tables, which the course builds.</summary>
    static TableDifficulty[] EventTables = new TableDifficulty[0];
    /// <summary>
    /// Set by SpecialEvents and read by BuildScene once Course has filled EventTables.
    /// </summary>
    static SpecialEventController worldCup;

    static void Player()
    {
        PlayerController player = Root<PlayerController>("Player");
        // The camera's light colours and intensities are four-entry arrays, one pair per index.
        player.gameObject.layer = CONSTANTS.LAYER_PLAYER;
        CameraController cam = Root<CameraController>("Main Camera");
        cam.tag = "MainCamera";
        cam.lightColor = new[] { Color.white, Color.gray, Color.white, Color.gray };
        cam.lightIntensity = new[] { 1f, 0.8f, 0.9f, 0.6f };
    }

    static void Canvases(GameManager gm)
    {
        CanvasManager canvas = Root<CanvasManager>("Canvas");
        canvas.loginPrefab = Child<UILogin>(canvas, "Login").gameObject;
        canvas.foundHatTutorialAndNeedToSellInstance = Child<TutorialFoundHatController>(canvas, "FoundHatTutorial");
        // The result screen's next steps: the shop's, else a tip.
        canvas.resultMenuInstance = Child<ResultMenuController>(canvas, "ResultMenu");
        // One chained assignment stores the same NextStepManager both in the result menu and in
        // nextSteps.
        NextStepManager nextSteps = canvas.resultMenuInstance.nextStepManagerInstance = Child<NextStepManager>(canvas.resultMenuInstance, "NextSteps");
        NextStepTip tip = Child<NextStepTip>(nextSteps, "NextStepTip");
        tip.tapOnBall = "Tap on the ball to stop it";
        tip.tipList = new[] { "Sink balls with hats to find new hats", "Bombs throw the balls around them" };
        nextSteps.nextStepList = new NextStep[] { Child<NextStepShopController>(nextSteps, "NextStepShop"), tip };
        canvas.eventPanelList = new[] { Child<EventPanelController>(canvas, "EventPanel").gameObject };
        canvas.eventButtonInstance = Child<EventButtonController>(canvas, "EventButton");
        canvas.eventButtonList = new[] { canvas.eventButtonInstance.gameObject };
        CanvasMenuManager menu = Root<CanvasMenuManager>("CanvasMenu");
        menu.shopMenuInstance = Share(Child<ShopMenuController>(menu, "ShopMenu"));
        menu.shopMenuInstance.tutorialShopInstance = menu.shopMenuInstance.gameObject.AddComponent<TutorialShopController>();
        UpgradeCostumeController hatDetail = menu.shopMenuInstance.upgradeCostumePanelInstance = Share(Child<UpgradeCostumeController>(menu.shopMenuInstance, "HatDetail"));
        hatDetail.tutorialUpgradeHatInstance = hatDetail.gameObject.AddComponent<TutorialUpgradeHatController>();
        menu.settingMgrInstance = Share(Child<SettingManager>(menu, "SettingPage"));
        menu.creditManagerInstance = Share(Child<CreditManager>(menu, "CreditPage"));
        menu.languageManagerInstance = Share(Child<LanguageManager>(menu, "LanguagePage"));
        Child<Dropdown>(menu.languageManagerInstance, "LanguageDropdown").gameObject.AddComponent<I2.Loc.SetLanguageDropdown>();
        menu.iAPManagerInstance = Share(Child<IAPShopPageManager>(menu, "IAPPage"));
        menu.subscriptionPanelInstance = Share(Child<SubscriptionPanelController>(menu, "SubscriptionPage"));
        // The six page objects are listed in one array, and HidePages later turns every one of
        // them off.
        menu.pages = new Component[] { menu.shopMenuInstance, menu.settingMgrInstance, menu.creditManagerInstance, menu.languageManagerInstance, menu.iAPManagerInstance, menu.subscriptionPanelInstance }
            .Select(c => c.gameObject).ToArray();
        GameObject unlockPage = Make("CanvasUnlockPage", null);
        // The page is turned off before its controller is added, so in Unity the controller's
        // Awake waits until the page is first shown.
        unlockPage.SetActive(false);
        CapsuleUnlockingController capsules = Share(unlockPage.AddComponent<CapsuleUnlockingController>());
        capsules.capsulePrefabList = CapsulePrefabs;
        capsules.coinRewardList = new[] { 50, 100, 150 };
        capsules.gemRewardList = new[] { 5, 10 };
        // The coin, gem and character draws each get a probability of 1.
        capsules.coinProbability = capsules.gemProbability = capsules.characterProbability = 1f;
        capsules.controlledRewardList = new[] { MyReward.Type.Coin, MyReward.Type.Character };
        inactive.Add(unlockPage);
        gm.canvasUnlockPage = unlockPage;
    }

    /// <summary>The pages that the game opens itself start closed.</summary>
    static void HidePages()
    {
        // Reads the two managers registered by type. Every reference in the list below must be set
        // by then, or reading c.gameObject throws.
        CanvasManager canvas = (CanvasManager)shared[typeof(CanvasManager)];
        CanvasMenuManager menu = (CanvasMenuManager)shared[typeof(CanvasMenuManager)];
        var closed = new Component[]
        {
            canvas.resultMenuInstance, canvas.continueMenuInstance, canvas.continueFreeGiftInstance, canvas.areaInfoInstance,
            canvas.characterPanelInstance, canvas.pauseMenuInstance, canvas.unlockCostumePageInstance, canvas.unlockCharacterPageInstance,
            canvas.newsPanelInstance, canvas.gameplayMechanicTutorialInstance, canvas.gameplayObjectiveTutorialInstance,
            canvas.foundHatTutorialAndNeedToSellInstance, canvas.tutorialMetaFlowInstance, canvas.tapToPlaceBallGroup,
            canvas.circleTransition, canvas.mainOverlay,
        };
        foreach (Component c in closed) c.gameObject.SetActive(false);
        Label(canvas.loginPrefab.transform, "Agree to the Terms of Service and Privacy Policy to play");
        TutorialStopTheBallController mechanic = canvas.gameplayMechanicTutorialInstance;
        Label(mechanic.welcomeMessageTextTransform, "Welcome!");
        Label(mechanic.dragAndReleaseTextTransform, "Drag and release to shoot the ball");
        Label(mechanic.tapToStopBallMessageTextTransform, "Tap to stop the ball");
        TutorialGameObjectiveController objective = canvas.gameplayObjectiveTutorialInstance;
        Label(objective.firstMessageTextTransform, "Knock the balls with hats into the holes");
        Label(objective.firstMessageSinkBallsTextTransform, "Sink balls to win shots back");
        Label(objective.secondMessageTextTransform, "Collect hats to sell in your shop");
        Label(((TutorialFoundHatController)canvas.foundHatTutorialAndNeedToSellInstance).messageTextTransform, "You found a hat! Sell it in your shop");
        string[] metaFlow = { "Play", "Find hats", "Sell hats", "Upgrade hats", "Earn coins", "Let's go!" };
        // Labels only the first six of tutorialObjectTransforms, in the order Play to "Let's go!",
        // so the array needs at least six entries.
        for (int i = 0; i < metaFlow.Length; i++) Label(canvas.tutorialMetaFlowInstance.tutorialObjectTransforms[i], metaFlow[i]);
        foreach (GameObject page in canvas.eventPanelList.Concat(menu.pages)) page.SetActive(false);
        UpgradeCostumeController hatDetail = menu.shopMenuInstance.upgradeCostumePanelInstance;
        hatDetail.gameObject.SetActive(false);
        // The special hats' own line: the crown comes with the gold membership.
        hatDetail.specialCostumeIDList = new[] { Costume.ID.Costume13 };
        // Keeps only the first description, to line up with the single special costume ID set
        // above.
        hatDetail.specialEventDescriptionList = hatDetail.specialEventDescriptionList.Take(1).ToArray();
        Label(hatDetail.specialEventDescriptionList[0].transform, "Worn by Gold members");
        roots.Remove(menu.gameObject);
    }

    /// <summary>A tutorial message's words, as its Text in the scene holds them.</summary>
    static void Label(Transform message, string text) => message.gameObject.AddComponent<Text>().text = text;

    /// <summary>One mission of each kind, two tutorial missions first, three slots.</summary>
    static void Missions()
    {
        MissionManager missions = Root<MissionManager>("MissionManager");
        // Three slots, MissionSlot0 to MissionSlot2, each coloured from white to green as it
        // progresses.
        missions.missionPlaceholderList = Enumerable.Range(0, 3).Select(i => Child<MissionPlaceholder>(missions, "MissionSlot" + i)).ToArray();
        foreach (MissionPlaceholder slot in missions.missionPlaceholderList) slot.progressColor = new[] { Color.white, Color.green };
        missions.tutorialMissionList = new Mission[] { NewMission(missions, typeof(MissionDropBall), "TutorialDropBall"), NewMission(missions, typeof(MissionCollectCoin), "TutorialCollectCoin") };
        // Every concrete Mission subclass appears once, sorted by class name. The two tutorial
        // missions are separate objects of their own.
        missions.missionList = game.GetTypes().Where(t => t.IsSubclassOf(typeof(Mission)) && !t.IsAbstract).OrderBy(t => t.Name)
            .Select(t => NewMission(missions, t, t.Name)).ToArray();
    }

    static Mission NewMission(MissionManager missions, Type type, string name)
    {
        var mission = (Mission)Make(name, missions.transform).AddComponent(type);
        mission.missionDescription = "MISSION_" + type.Name;
        mission.rewardAmount = 25;
        foreach (var f in type.GetFields())
        {
            // Only public fields are set, and by name. Every int[] field ending in "Random", other
            // than rewardAmountRandom, gets {3, 5, 8}. A distance field gets 100, a time limit 60
            // seconds, and a ball type Bomb.
            if (f.FieldType == typeof(int[]) && f.Name.EndsWith("Random") && f.Name != "rewardAmountRandom") f.SetValue(mission, new[] { 3, 5, 8 });
            else if (f.Name == "distanceAmount") f.SetValue(mission, 100);
            else if (f.Name == "timeLimit") f.SetValue(mission, 60f);
            else if (f.Name == "ballType") f.SetValue(mission, Ball.Type.Bomb);
        }
        return mission;
    }

    static void Sound()
    {
        Root<SoundManager>("SoundManager");
    }

    /// <summary>
    /// Costumes and characters share these terms and colours, one per tier, from Common to Special.
    /// </summary>
    static readonly string[] RarityTerms = { "Common", "Rare", "Epic", "Special" };
    static readonly Color[] RarityColors = { Color.white, Color.blue, new Color(0.6f, 0.2f, 0.8f), Color.yellow };

    /// <summary>The hats: Costume01–05 common, 06–09 rare, 10–12 epic, 13 the subscription crown (special).</summary>
    static void Costumes()
    {
        CostumeManager cm = Root<CostumeManager>("CostumeManager");
        cm.costumeInfoPrefab = Prefab<CostumeInfo>("CostumeInfo");
        cm.maxNumberOfNewCostumePerGameSession = 2;
        // The quota and cost arrays below each have five steps, doubling at every step. For
        // example, the common quotas run 5, 10, 20, 40 and 80.
        cm.distanceRequirementForTier = new[] { 20, 300, 800, 1500 };
        cm.rarityDescription = RarityTerms;
        cm.rarityColor = RarityColors;
        cm.commonTierQuotaRequirement = new[] { 5, 10, 20, 40, 80 };
        cm.rareTierQuotaRequirement = new[] { 4, 8, 16, 32, 64 };
        cm.epicTierQuotaRequirement = new[] { 3, 6, 12, 24, 48 };
        cm.commonTierUpgradeCost = new[] { 50, 100, 200, 400, 800 };
        cm.rareTierUpgradeCost = new[] { 100, 200, 400, 800, 1600 };
        cm.epicTierUpgradeCost = new[] { 200, 400, 800, 1600, 3200 };
        // Fourteen hats with IDs 0 to 13. ID 0 is "No Hat".
        cm.costumeList = Enumerable.Range(0, 14).Select(i => Hat((Costume.ID)i)).ToArray();
        AbilityManager abilities = Root<AbilityManager>("AbilityManager");
        abilities.abilityIDList = (Ability.ID[])Enum.GetValues(typeof(Ability.ID));
        abilities.abilityDescriptionList = abilities.abilityIDList.Select(id => "ABILITY_" + id).ToArray();
    }

    static CostumeInfo Hat(Costume.ID id)
    {
        int n = (int)id;
        CostumeInfo hat = Prefab<CostumeInfo>(id.ToString());
        Make("Mesh", hat.transform).AddComponent<MeshRenderer>();
        hat.costumeID = id;
        // IDs 0 to 5 are common, 6 to 9 rare, 10 to 12 epic, and 13 special.
        hat.tierType = n == 0 ? Tier.Type.COMMON : n <= 5 ? Tier.Type.COMMON : n <= 9 ? Tier.Type.RARE : n <= 12 ? Tier.Type.EPIC : Tier.Type.SPECIAL;
        hat.costumeName = n == 0 ? "No Hat" : "Hat " + n;
        hat.sellingPrice = 10 * (1 + (int)hat.tierType);
        hat.probabilityForEnemySpawnThisCostume = 1f;
        // Even IDs are found in Dungeon and odd ones in Valley, so hat 12 is found in Dungeon and
        // hat 7 in Valley.
        hat.canBeFoundInArea = n % 2 == 0 ? Themes.Name.Dungeon : Themes.Name.Valley;
        // "No Hat" returns here with no abilities.
        if (n == 0) return hat;
        // Each other hat gets five abilities. The third depends on n mod 3: hat 6 gets the coin
        // collider size, hat 7 the mission coin bonus, and hat 8 the easier combo.
        hat.abilityList = new Ability[]
        {
            AddAbility<AbilityStartingLife>(hat, Ability.ID.Ability01, a => a.startingLife = 1),
            AddAbility<AbilitySellingPrice>(hat, Ability.ID.Ability18, a => a.sellingPricePercentage = 1.1f),
            n % 3 == 0 ? AddAbility<AbilityExtraCoinColliderSize>(hat, Ability.ID.Ability09, a => a.extraCoinColliderSize = 0.2f)
                : n % 3 == 1 ? AddAbility<AbilityMissionGivesExtraCoin>(hat, Ability.ID.Ability15, a => a.extraCoinMission = 0.5f)
                : (Ability)AddAbility<AbilityEasierCombo>(hat, Ability.ID.Ability03, a => a.extraComboTimer = 0.2f),
            AddAbility<AbilityMaxLife>(hat, Ability.ID.Ability02, a => a.maxLife = 1),
            AddAbility<AbilitySellingPrice>(hat, Ability.ID.Ability20, a => a.sellingPricePercentage = 1.25f),
        };
        return hat;
    }

    static T AddAbility<T>(CostumeInfo hat, Ability.ID id, Action<T> set) where T : Ability
    {
        // Each ability sits on a child named after its ID. The callback runs after abilityID is
        // set.
        T ability = Make(id.ToString(), hat.transform).AddComponent<T>();
        ability.abilityID = id;
        set(ability);
        return ability;
    }

    /// <summary>The characters: the starter, three common, two rare, one epic.</summary>
    static void Characters()
    {
        CharacterManager cm = Root<CharacterManager>("CharacterManager");
        cm.characterInfoPrefab = Prefab<CharacterBallInfo>("CharacterBallInfo");
        // The four unlock probabilities add up to 1, and the last one is 0.
        cm.unlockProbabilityList = new[] { 0.6f, 0.3f, 0.1f, 0f };
        cm.rarityDescription = RarityTerms;
        cm.rarityColor = RarityColors;
        Tier.Type[] tiers = { Tier.Type.COMMON, Tier.Type.COMMON, Tier.Type.COMMON, Tier.Type.COMMON, Tier.Type.RARE, Tier.Type.RARE, Tier.Type.EPIC };
        // Character i is built from the prefab CharacterBall(i+1) with two digits, gets the ID i
        // and the name "Ball i+1", and takes its tier from the array above.
        cm.characterList = tiers.Select((tier, i) =>
        {
            CharacterBallInfo info = Prefab<CharacterBallInfo>("CharacterBall" + (i + 1).ToString("00"));
            info.characterID = (Character.ID)i;
            info.characterName = "Ball " + (i + 1);
            info.tier = tier;
            info.gameObject.AddComponent<CharacterBallController>().bodyColorList = new[] { Color.white, Color.red };
            return info;
        }).ToArray();
    }
}
