/// <summary>
/// Holds the compile-time values other classes share: quality levels, physics layer indices, key
/// strings grouped under a Player Prefs heading, mission and tutorial keys, reward and cost
/// amounts, product identifiers and link strings. Every member is a const, so the C# compiler
/// copies each value into the code that reads it, and another assembly sees a change only after it
/// is rebuilt. For the key strings, the string value is what must stay stable across releases, not
/// the member name, because the value is what gets stored, looked up or reported.
/// </summary>
public class CONSTANTS {

    /// <summary>
    /// The quality values are 0, 3, 4 and 5, with 1 and 2 absent, so they are not a contiguous
    /// range and code must not step from one to the next by adding 1.
    /// </summary>
    public const int FASTEST_QUALITY = 0;
    public const int GOOD_QUALITY = 3;
    public const int BEAUTIFUL_QUALITY = 4;
    public const int FANTASTIC_QUALITY = 5;


    // Layers

    public const int LAYER_PLAYER = 8;
    public const int LAYER_PLAYER_CLONE = 14;
    public const int LAYER_TARGET_BALL = 9;
    public const int LAYER_CAPSULE_BALL = 20;
    public const int LAYER_WALL = 11;
    public const int LAYER_TABLE_DESTROYER = 15;
    public const int LAYER_ENEMY = 18;
    public const int LAYER_MENU_OBJECT = 19;

    // Player Prefs

    public const string PLAYER_XP = "PlayerXP";
    public const string PLAYER_LEVEL = "PlayerLevel";
    public const string ATTACK_LEVEL = "AttackLevel";
    public const string NUMBER_OF_CITY_SAVED = "NumberOfCitySaved";
    public const string NUMBER_OF_UNLOCKED_CAPSULE = "NumberOfUnlockedCapsule";
    public const string NUMBER_OF_SPECIAL_TABLE_PLAYED = "NumberOfSpecialTablePlayed";
    public const string ACHIEVED_LEVEL = "AchievedLevel";
    public const string CHECKPOINT_WAVES_SAVED = "CheckpointWavesSaved";
    public const string COIN_COLLECTED = "CoinCollected";
    public const string GEM_COLLECTED = "GemCollected";
    public const string BEST_SCORE = "BestScore";
    public const string BATTERY_SAVER_MODE = "BatterySaver";
    /// <summary>
    /// TUTORIAL_COMPLETED ("TutorialCompleted") and COMPLETED_TUTORIAL ("HasCompletedTutorial") are
    /// distinct keys that address separate stored values, so they cannot be swapped.
    /// </summary>
    public const string TUTORIAL_COMPLETED = "TutorialCompleted";
    public const string SHOULD_SEND_IDLE_LOCAL_NOTIFICATION = "ShouldSendIdleLocalNotification";
    public const string SHADOW_PREFERENCE = "ShadowPreference";

    /// <summary>
    /// These are reverse-domain identifier strings compared exactly, so changing any character
    /// makes them a different identifier.
    /// </summary>
    public const string LEADERBOARD_BEST_SCORE = "com.kisekigames.sp.infinitepool.bestscore";
    public const string LEADERBOARD_HIGHEST_LEVEL = "com.kisekigames.sp.infinitepool.highestlevel";
    public const string LEADERBOARD_BEST_DISTANCE = "com.kisekigames.sp.infinitepool.bestdistance";

    public const string LATEST_VERSION_PLAYED = "LatestVersionPlayed";
    public const int PLAYER_Z_OFFSET_FOR_DISTANCE = 18;

    public const string QUIT_TIME_STAMP_FOR_IDLE_INCOME = "QuitTimeStamp";
    public const string COMPLETED_TUTORIAL = "HasCompletedTutorial";
    public const string HAS_SHOWN_FIRST_TIME_SUBSCRIPTION_PANEL = "HasShownFirstTimeSubscriptionPanel";

    public const string PLAYER_PREFS_MUSIC = "MusicOnPref";
    public const string PLAYER_PREFS_SFX = "SfxOnPref";

    /// <summary>
    /// Overall Mission
    /// </summary>
    public const string MISSION_PLAY_NUMBER_OF_GAMES = "MissionPlayNumberOfGames";
    public const string MISSION_RETURN_NUMBER_OF_DAYS = "MissionReturnNumberOfDays";
    public const string LAST_FREE_GIFT = "LastFreeGift";
    public const string SPECIAL_OFFER_SALE_END_TIME = "TimeEndSale";
    public const string SPECIAL_OFFER_HAS_ENDED = "SaleHasEnded";
    public const string TUTORIAL_MISSION_PROGRESS = "TutorialMissionProgress";


    /// <summary>
    /// Some M_ strings don't echo their member names; for example, M_TRAVEL_DISTANCE_TOTAL is
    /// "SaveRunProgress" and M_TIMER_END is "HpTimed". Search by the string value when tracing a
    /// mission. CoinController passes the literal "MissionCollectCoin", which must stay equal to
    /// M_COLLECT_COIN.
    /// </summary>
    public const string M_DROP_BALL_TOTAL = "MissionDropBall";
    public const string M_DROP_BALL_USING_BOMB = "MissionDropBallUsingBomb";
    public const string M_DROP_SPECIFIC_BALL_TOTAL = "MissionSpecificDropBall";
    public const string M_TRIGGER_BOMB = "MissionTriggerBomb";
    public const string M_GATHER_NUMBER_OF_IN_MAGNET_POWER_UP = "GatherNumberOfInMagnetPowerUp";
    public const string M_GATHER_NUMBER_OF_IN_GIANT_POWER_UP = "GatherNumberOfInGiantPowerUp";
    public const string M_GATHER_NUMBER_OF_IN_ROCKET_POWER_UP = "GatherNumberOfInRocketPowerUp";
    public const string M_TOTAL_SCORE = "MissionScore";
    public const string M_SAVE_MISSION_PROGRESS = "SaveMissionProgress";
    public const string M_COLLECT_COIN = "MissionCollectCoin";
    public const string M_COLLECT_GEM = "MissionCollectGem";
    public const string M_DROP_BALL_GLOWING_HOLE = "MissionDropBallGlowingHole";

    public const string M_PLAY_NUMBER_OF_GAMES = "PlayNumberOfGames";
    public const string M_COMPLETE_NUMBER_OF_LEVELS = "CompleteNumberOfLevels";
    public const string M_COLLECT_HATS = "MissionCollectHats";
    public const string M_COLLECT_SPECIFIC_HATS = "MissionCollectSpecificHats";
    public const string M_REACH_LEVEL = "ReachLevel";

    public const string M_RUN_TOTAL = "RunTotal";
    public const string M_TRAVEL_DISTANCE_TOTAL = "SaveRunProgress";
    public const string M_SHOOT_ENEMY_BOMB_TOTAL = "EnemyBomb";
    public const string M_SHOOT_TOTAL = "ShootTotal";
    public const string M_SHOOT_BOSS = "ShootBoss";
    public const string M_SHOOT_MINI_BOSS = "ShootMiniBoss";
    public const string M_TIMER_END = "HpTimed";
    public const string M_CONTINUE_TOTAL = "ContinueTotal";
    public const string M_COLLECT_BOLTS = "CollectBolts";
    public const string M_COLLECT_POWER_UP = "CollectPowerUp";
    public const string M_SAVE_RUN_GIANT_MODE_PROGRESS = "SaveRunGiantModeProgress";
    public const string M_SAVE_RUN_ROCKET_MODE_PROGRESS = "SaveRunRocketModeProgress";
    public const string M_COLLECT_COIN_MAGNET_POWER_UP = "CollectCoinMagnetPowerUp";
    public const string M_WAVE_CLEARED = "WaveCleared";

    /// <summary>
    /// There is one key per sinkable object type, each named after the object with a "Sinked"
    /// suffix.
    /// </summary>
    public const string S_E_SOCCER_BALL_SINKED = "SoccerBallSinked";
    public const string S_E_TENNIS_BALL_SINKED = "TennisBallSinked";
    public const string S_E_GOLF_BALL_SINKED = "GolfBallSinked";
    public const string S_E_BASKET_BALL_SINKED = "BasketBallSinked";
    public const string S_E_BOWLING_PIN_SINKED = "BowlingPinSinked";
    public const string S_E_BASEBALL_SINKED = "BaseballSinked";

    public const string NUMBER_OF_MISSION_COMPLETED = "NumberOfMissionCompleted";

    public const int NUMBER_OF_GAMES_BEFORE_OFFERING_SUBSCRIPTION = 2;
    public const int NUMBER_OF_SESSION_BEFORE_FORCING_ADS = 3;

    /// <summary>
    /// This is a float in seconds, so 150 is two and a half minutes.
    /// </summary>
    public const float HOW_MANY_SECONDS_BEFORE_SHOWING_INTERSTITIAL = 150;


    // Tutorials
    public const string T_GAMEPLAY_MECHANIC = "TapToStopBall";
    public const string T_GAMEPLAY_OBJECTIVE = "GameplayObjective";
    public const string T_SELLING_HATS = "HasCompletedOpenStore";
    public const string T_UPGRADING_HATS = "HasCompletedFoundAHat";
    public const string T_META_FLOW = "HasCompletedMetaFlowTutorial";

    public const string A_EXTRA_MISSION_REWARD = "AbilityExtraMissionCoin";
    public const string A_EXTRA_MISSION_GEM = "AbilityExtraMissionGem";

    /// <summary>
    /// These are ascending amounts: four coin tiers and three gem tiers, numbered like the
    /// STORE_COIN_TIER and STORE_GEM_TIER keys below.
    /// </summary>
    public const int EXTRA_COIN_TIER_1 = 3000;
    public const int EXTRA_COIN_TIER_2 = 7000;
    public const int EXTRA_COIN_TIER_3 = 15000;
    public const int EXTRA_COIN_TIER_4 = 90000;

    public const int EXTRA_GEM_TIER_1 = 200;
    public const int EXTRA_GEM_TIER_2 = 450;
    public const int EXTRA_GEM_TIER_3 = 1500;

    /// <summary>
    /// The two capsule costs are in different currencies, coins for common and gems for rare, so
    /// the numbers are not comparable with each other.
    /// </summary>
    public const int COMMON_CAPSULE_COIN_COST = 500;
    public const int RARE_CAPSULE_GEM_COST = 100;

    #region PRODUCT KEYS

    /// <summary>
    /// Product identifiers are matched as exact strings, so any edit turns them into a different
    /// product id.
    /// </summary>
    public const string STORE_COIN_TIER_1 = "com.kisekigames.sp.infinitepool.coins.tier1";
    public const string STORE_COIN_TIER_2 = "com.kisekigames.sp.infinitepool.coins.tier2";
    public const string STORE_COIN_TIER_3 = "com.kisekigames.sp.infinitepool.coins.tier3";
    public const string STORE_COIN_TIER_4 = "com.kisekigames.sp.infinitepool.coins.tier4";
    public const string STORE_GEM_TIER_1 = "com.kisekigames.sp.infinitepool.gems.tier1";
    public const string STORE_GEM_TIER_2 = "com.kisekigames.sp.infinitepool.gems.tier2";
    public const string STORE_GEM_TIER_3 = "com.kisekigames.sp.infinitepool.gems.tier3";

    public const string STORE_FREE_CONTINUE = "com.kisekigames.sp.infinitepool.freecontinue";
    public const string STORE_COIN_DOUBLER = "com.kisekigames.sp.infinitepool.coindoubler";
    public const string STORE_UNLIMITED_MISSION = "com.kisekigames.sp.infinitepool.unlimitedmission";
    public const string STORE_SPECIAL_BUNDLE_OFFER = "com.kisekigames.sp.infinitepool.specialbundle";
    public const string STORE_EXTRA_SHOT_HAT = "com.kisekigames.sp.infinitepool.extrashothat";

    public const string STORE_SUBSCRIPTION = "com.kisekigames.sp.infinitepool.royal";
    #endregion

    /// <summary>
    /// These purchase flags are local key names, separate from the product identifiers above.
    /// </summary>
    public const string HAS_PURCHASED_FREE_CONTINUE = "HasPurchasedFreeContinue";
    public const string HAS_PURCHASED_COIN_DOUBLER = "HasPurchasedCoinDoubler";
    public const string HAS_PURCHASED_UNLIMITED_MISSION = "HasPurchasedUnlimitedMission";
    public const string HAS_PURCHASED_SPECIAL_BUNDLE_OFFER = "HasPurchasedSpecialBundleOffer";
    public const string HAS_PURCHASED_EXTRA_SHOT_HAT = "HasPurchasedExtraShotHat";
    public const string HAS_PURCHASED_SOMETHING = "HasPurchasedSomething";
    public const string IS_SUBSCRIPTION_ACTIVE = "IsSubscriptionActive";



    public const string BRIDAREN_APP_STORE_URL = "http://itunes.com/apps/examplestudio";
    public const string BRIDAREN_PRIVACY_URL = "https://www.studio.example/privacy-policy";
    public const string BRIDAREN_TOS_URL = "https://www.studio.example/tos";
    public const string EVVORIA_TWITTER_URL = "https://twitter.com/example_dev_one";
    public const string RENVEREL_TWITTER_URL = "https://twitter.com/example_dev_two";
    public const string BRIDAREN_TWITTER_URL = "https://twitter.com/ExampleStudio";
    public const string FACEBOOK_URL = "fb://profile/0000000000000000";
}
