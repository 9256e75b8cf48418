/*
 * Runs one scene's game loop as a static singleton, and other scripts reach it through `instance`,
 * so `Awake` must run before any static member is used. `Awake` loads the saved coin, gem and best
 * score through ObscuredPrefs, and `Start` picks an entry path from the tutorial state. A run
 * moves from `ReadyToPlay` or `PlayImmediately` to `StartGame`, which sets `PlayState`. In that
 * state, `Update` counts down the combo timer, tracks distance and ends the run when no lives or
 * tracked balls remain. `GameOver` offers continues until `maxContinueAmount` is reached, then
 * goes on to `CheckMissions`, `CheckEvent` and finally `ShowRestartButton`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Indexed by the current combo multiplier, clamped to the last index, so high combos replay
	/// the last clip. It must hold at least one clip for `IncreaseComboMultiplier` to have a valid
	/// index.
	/// </summary>
	public AudioClip[] comboSFX;

	public AudioClip playerDropSFX;



	/// <summary>
	/// Last valid index of `comboSFX`, computed at the end of `Awake`.
	/// </summary>
	private int maxComboSfxIndex;



	/// <summary>
	/// Seconds a combo stays open after a score. `CheckCombo` refills `currentComboTimer` to this,
	/// and `ComboTimerProgress` divides by it, so zero gives infinity or NaN.
	/// </summary>
	public float comboTimer = 3.0f;

	/// <summary>
	/// Score of the current level, raised by `ExtraScore` and zeroed by `ResetForNewLevel`.
	/// </summary>
	private int score;

	/// <summary>
	/// Decreases every `PlayState` frame in `Update` and can go below zero. A score while it is
	/// still positive extends the combo.
	/// </summary>
	private float currentComboTimer;

	// Reference
	public CanvasMenuManager canvasMenuInstance;
	public GameObject canvasUnlockPage;
	public CapsuleUnlockingController capsuleUnlockInstance;


	// Private Variable

	private ObscuredInt bestScore;

	/// <summary>
	/// Player z truncated to int plus 7, refreshed every `PlayState` frame. ObscuredInt converts
	/// implicitly to and from int, which the static getters rely on.
	/// </summary>
	private ObscuredInt distance;




	private Tween timeScaleTween;

	/// <summary>
	/// Saved by `PauseGame` and restored by `ResumeGame`.
	/// </summary>
	private GameState previousState;


	/// <summary>
	/// Coins earned in this run only. `ExtraCoin` adds to it, while `ExtraCoinExcludeThisGameCoin`
	/// adds only to the saved total.
	/// </summary>
	private int thisGameCoin;
	private int currentShotCountIndex;
	/// <summary>
	/// Saved total under the "CoinCollected" key, written back on every change.
	/// </summary>
	private ObscuredInt coin;

	private ObscuredInt gem;


	/// <summary>
	/// Number of continue offers shown in this run. `GameOver` increments it after showing each
	/// offer.
	/// </summary>
	private int continueAmount;

	/// <summary>
	/// Upper bound that `IncreaseComboMultiplier` clamps the multiplier to.
	/// </summary>
	public int maxComboMultiplier = 21;

	/// <summary>
	/// Set to 3 in `Awake`, and set to 0 by the tutorial branches of `CheckTutorialState`, so those
	/// runs skip the continue offer.
	/// </summary>
	private int maxContinueAmount;

	/// <summary>
	/// Free-gift continues used at the special table. `HideUnlockCapsulePage` compares it with
	/// `maxContinueFreeGiftAmount`, which `Awake` sets to 1.
	/// </summary>
	private int continueFreeGiftAmount;

	private int maxContinueFreeGiftAmount;

	/// <summary>
	/// Set by `PlayerDropped` and cleared on either respawn. `GameOver` shakes the camera when it
	/// is set.
	/// </summary>
	private bool isPlayerDropped;

	/// <summary>
	/// Set only by `ShowRestartButton`. `ShowShopMenu` refreshes hats on the tower floors when it
	/// is true.
	/// </summary>
	private bool isGameOver;

	/// <summary>
	/// Incremented by `UnlockCostume`, which only acts in `PlayState`.
	/// </summary>
	private int numberOfNewCostume;

	/// <summary>
	/// Acts as a lock for the capsule page: while it is non-zero, `ShowUnlockCapsulePage` returns
	/// at once.
	/// </summary>
	private int numberOfCapsuleUnlock;

	/// <summary>
	/// This field and the modifier fields below are only stored here and exposed through static
	/// properties. `Awake` zeros the two bomb values, and none of them is read within this class.
	/// </summary>
	private float extraPercentageBombPower;

	private float extraPercentageBombRange;

	private float extraMaxShotPower;

	private int coinBallExtraCoin;

	private float extraRareCostumeProbability;

	private float extraGemProbability;

	private float extraCoinProbability;

	private float extraCoinColliderSize;

	private float extraGemColliderSize;

	private float extraMissionCoin;

	private float extraMissionGem;

	private float fasterCountdownPercentageForMission;

	private float fasterCountdownPercentageForSpecialTable;

	/// <summary>
	/// Assigned in `Awake` and again on every focus change. Every static member dereferences it.
	/// </summary>
	public static GameManager instance;

	public LightingManager lightingManagerInstance;

	/// <summary>
	/// Drives `Update` and guards `GameOver`, `UnlockCostume` and the objective tutorial.
	/// </summary>
	public GameState currentState;

	public CanvasManager canvasMgrInstance;

	public CustomerOrderManager customerOrderManagerInstance;



	/// <summary>
	/// While true, `Update` does not end the run at zero lives. `ShootingMode` sets it and
	/// `ShootCompleted` clears it.
	/// </summary>
	public bool shootingMode;

	public int comboMultiplier;

	public SpecialTableController specialTableInstance;

	[Header("Player")]
	[Space(10f)]
	public int startingLife;

	public int currentLife;

	public int maxLife;

	/// <summary>
	/// Lives granted by `PlayerAlreadyRespawn` after a continue, clamped there to `maxLife`.
	/// </summary>
	private int extraLifeForContinue;

	public PlayerController playerInstance;

	[Header("Camera")]
	[Space(10f)]
	public CameraController cameraInstance;

	public Camera mainCamera;

	[Space(10f)]
	public List<TargetBall> targetBallList;

	[Header("UI")]
	public MissionManager missionManagerInstance;

	public AbilityManager abilityManagerInstance;

	public FirstTimeFlowManager firstTimeFlowManagerInstance;

	public MapManager mapManagerInstance;

	/// <summary>
	/// Never cleared, so the objective tutorial appears at most once per scene load.
	/// </summary>
	private bool isShowingGameplayObjectiveTutorial;


	public FreeGiftController freeGiftInstance;

	public CoinExplosionParticleController coinExplosionParticle;

	public LocalNotificationController localNotificationInstance;


	public SpecialEventManager specialEventManagerInstance;

	/// <summary>
	/// Localized and uppercased once in `Awake`, then shown with the multiplier by `CheckCombo`.
	/// </summary>
	private string comboString;

	/// <summary>
	/// Becomes true when the score reaches a best score that was already above zero.
	/// </summary>
	private bool newBest;

	/// <summary>
	/// Smallest z reported through `SetZPosOfCostumeForTutorial`. `Update` compares the player's z
	/// against it.
	/// </summary>
	private float zPosOfFirstCostumeForTutorial;

	private bool shouldCheckTriggerHatTutorial;

	private float extraDelayBeforeGameOver;

	/// <summary>
	/// Spawn point captured when moving to the special table, reused by `RespawnPlayerInFreeGift`.
	/// </summary>
	private Vector3 specialTablePlayerPos;

	[HideInInspector] public List<int> shotCountList;

	/// <summary>
	/// Reward chosen by the previous `CheckEvent` pass, executed at the start of the next pass.
	/// </summary>
	private MyReward rewardEvent;

	/// <summary>
	/// Fraction of the combo window left: 1.5 s remaining of 3 s gives 0.5. It turns negative once
	/// the window expires, because the timer keeps falling.
	/// </summary>
	public static float ComboTimerProgress => instance.currentComboTimer / instance.comboTimer;

	public static int Distance
	{
		get { return instance.distance; }
	}

	public static int BestScore
	{
		get { return instance.bestScore; }
	}

	public static int Score
	{
		get { return instance.score; }
	}
	public static bool NewBest
	{
		get { return instance.newBest; }
	}
	public static int ContinueAmount
	{
		get { return instance.continueAmount; }
	}
	public static int ThisGameCoin
	{
		get { return instance.thisGameCoin; }
	}
	public static int Coin
	{
		get { return instance.coin; }
	}

	public static int Gem
	{
		get { return instance.gem; }
	}

	/// <summary>
	/// Stored in PlayerPrefs with a default of 5. `Start` derives `maxLife`, `startingLife` and
	/// `currentLife` from it.
	/// </summary>
	public int initMaxLife
	{
		get
		{
			return PlayerPrefs.GetInt("initMaxLife", 5);
		}
		set
		{
			PlayerPrefs.SetInt("initMaxLife", value);
		}
	}

	public static int CurrentLife
	{
		get { return instance.currentLife; }
	}

	public static int ComboMultiplier
	{
		get { return instance.comboMultiplier; }
	}

	public static GameState CurrentState
	{
		get { return instance.currentState; }
	}

	public static bool IsPlayerDropped
	{
		get { return instance.isPlayerDropped; }
	}

	public static bool IsGameOver
	{
		get { return instance.isGameOver; }
	}

	public static int NumberOfNewCostume
	{
		get { return instance.numberOfNewCostume; }
	}

	public static int ExtraLifeForContinue
	{
		get
		{
			return instance.extraLifeForContinue;
		}

		set
		{
			instance.extraLifeForContinue = value;
		}
	}

	public static float ExtraPercentageBombPower { get { return instance.extraPercentageBombPower; } set { instance.extraPercentageBombPower = value; } }

	public static float ExtraPercentageBombRange { get { return instance.extraPercentageBombRange; } set { instance.extraPercentageBombRange = value; } }

	public static float ExtraMaxShotPower { get { return instance.extraMaxShotPower; } set { instance.extraMaxShotPower = value; } }

	public static float FasterCountdownForMission { get { return instance.fasterCountdownPercentageForMission; } set { instance.fasterCountdownPercentageForMission = value; } }

	/// <summary>
	/// Changes the cap used by `IncreaseComboMultiplier`. A cap below the current multiplier takes
	/// effect at the next increase, which clamps down to it.
	/// </summary>
	public static void SetMaxComboScoreTo(int input)
	{
		instance.maxComboMultiplier = input;
	}
	public static float FasterCountdownForSpecialTable { get { return instance.fasterCountdownPercentageForSpecialTable; } set { instance.fasterCountdownPercentageForSpecialTable = value; } }

	public static int CoinBallExtraCoin { get { return instance.coinBallExtraCoin; } set { instance.coinBallExtraCoin = value; } }

	public static float ExtraRareCostumeProbability { get { return instance.extraRareCostumeProbability; } set { instance.extraRareCostumeProbability = value; } }

	public static float ExtraGemProbability { get { return instance.extraGemProbability; } set { instance.extraGemProbability = value; } }

	public static float ExtraCoinProbability { get { return instance.extraCoinProbability; } set { instance.extraCoinProbability = value; } }

	public static float ExtraCoinColliderSize { get { return instance.extraCoinColliderSize; } set { instance.extraCoinColliderSize = value; } }

	public static float ExtraGemColliderSize { get { return instance.extraGemColliderSize; } set { instance.extraGemColliderSize = value; } }

	public static float MaxComboTimer { get { return instance.comboTimer; } set { instance.comboTimer = value; } }

	public static float ExtraMissionCoins { get { return instance.extraMissionCoin; } set { instance.extraMissionCoin = value; } }

	public static float ExtraMissionGems { get { return instance.extraMissionGem; } set { instance.extraMissionGem = value; } }

	/// <summary>
	/// The three manager properties are filled in `Awake` from `mapManagerInstance`, which must be
	/// assigned before the scene starts.
	/// </summary>
	public PoolingManager poolingManagerInstance { get; set; }

	public CourseManager courseManagerInstance { get; set; }





	public ShopTowerManager shopTowerInstance { get; set; }

	/// <summary>
	/// `instance` is set first so the calls below can use the static paths. Coin and gem are loaded
	/// before the canvas is told to display them.
	/// </summary>
	private void Awake()
	{
		instance = this;
		this.continueAmount = 0;
		this.comboString = I2.Loc.LocalizationManager.GetTranslation("COMBO").ToUpper();

		this.maxContinueAmount = 3;
		// Start value, so the first reported costume z below 10000 replaces it.
		this.zPosOfFirstCostumeForTutorial = 10000f;
		// Provisional value from the inspector. `Start` overwrites it from `initMaxLife`.
		this.currentLife = this.startingLife;
		this.extraPercentageBombPower = 0.0f;
		this.extraPercentageBombRange = 0.0f;
		this.bestScore = ObscuredPrefs.GetInt("BestScore", 0);

		this.maxContinueFreeGiftAmount = 1;

		poolingManagerInstance = this.mapManagerInstance.GetPoolingManager();

		courseManagerInstance = this.mapManagerInstance.GetCourseManager();

		shopTowerInstance = this.mapManagerInstance.GetShopTowerManager();

		this.targetBallList = new List<TargetBall>();

		this.shotCountList = new List<int>();

		this.coin = ObscuredPrefs.GetInt("CoinCollected", 0);
		this.gem = ObscuredPrefs.GetInt("GemCollected", 0);
		this.canvasMgrInstance.UpdateCoinWithAnim(false);
		this.canvasMgrInstance.UpdateGemWithAnim(false);

		CostumeManager.ResetAvailableCostume();
		CostumeManager.ResetNumberOfCostumeSpawn();

		// With one clip this is 0, so every combo step plays that clip.
		this.maxComboSfxIndex = comboSFX.Length - 1;
	}

	private void Start()
	{
		SoundManager.PlayMusic(SoundManager.Music.MainMusic, 1f);


		Yodo1SdkManager.HideAdBanner();

		// May change `currentState` or start play directly, depending on the tutorial step.
		this.CheckTutorialState();

		canvasMgrInstance.TransitionIn();
		instance.cameraInstance.EnvironmentChange();

		// Counts one mission attempt per scene load when any mission is active.
		if (this.missionManagerInstance.AnyActiveMission())
		{
			GameSingleton.IncreaseMissionTry();
		}
		// Runs after `Awake`, so these values win over the inspector `startingLife`.
		maxLife = initMaxLife;
		startingLife = maxLife;
		currentLife = startingLife;
	}

	public static bool CanShowUnlockCapsulePage()
	{
		return instance.numberOfCapsuleUnlock == 0;
	}

	public static void ChangeMap()
	{
		instance.mapManagerInstance.ChangeMap();
		instance.canvasMgrInstance.TransitionOutAndRestart();
	}

	public static void ShowUnlockCapsulePage (Capsule.Type capsuleType)
	{
		// Only one capsule unlock page is shown at a time, and one per free-gift round at the
		// special table. The counter is set back to 0 when a page closes elsewhere
		// (HideUnlockCapsulePage), and at the special table in SuccessContinueFreeGift.
		if (instance.numberOfCapsuleUnlock > 0)
		{
			return;
		}


		// Incremented before the page opens, so a second request during the same page returns
		// early.
		instance.numberOfCapsuleUnlock++;
		instance.canvasUnlockPage.SetActive(true);
		instance.capsuleUnlockInstance.UnlockCapsule(capsuleType);
		instance.playerInstance.DisableInput();

	}

	/// <summary>
	/// Outside the special table, closing the page releases the lock. At the special table the lock
	/// stays set: the first close offers the free-gift continue (0 &lt; 1), and a close after one
	/// free gift (1 &lt; 1 fails) restarts instead. `SuccessContinueFreeGift` releases the lock.
	/// </summary>
	public static void HideUnlockCapsulePage()
	{
		instance.canvasUnlockPage.SetActive(false);

		if (instance.currentState == GameState.SpecialTableState)
		{
			if (instance.continueFreeGiftAmount < instance.maxContinueFreeGiftAmount)
			{
				instance.canvasMgrInstance.ShowContinueFreeGift();
				instance.playerInstance.DisableInput();
			}
			else
			{
				instance.canvasMgrInstance.TransitionOutAndRestart();
			}
		}
		else
		{
			instance.numberOfCapsuleUnlock = 0;
		}
	}

	public static void ShowFirstMission()
	{
		instance.missionManagerInstance.EnableMission();
		instance.missionManagerInstance.ShowMissionBannerIfAnyWithInitialDelay (1.5f);
	}

	/// <summary>
	/// Each case sets the starting screen for one tutorial step. The gameplay tutorial steps set
	/// `maxContinueAmount` to 0, so `GameOver` goes straight to `CheckMissions`.
	/// </summary>
	private void CheckTutorialState()
	{
		switch (instance.firstTimeFlowManagerInstance.tutorialState)
		{
			case Tutorial.State.GameplayMechanic:

				instance.missionManagerInstance.DisableMission();

				instance.canvasMgrInstance.HideTitleWithDuration(0.0f);

				instance.canvasMgrInstance.ShowGameplayMecanicTutorial();
				this.maxContinueAmount = 0;

				// The hat tutorial trigger is armed here only when `GameSingleton` does not
				// request the tutorial.
				if (!GameSingleton.ShouldShowTutorial)
				{
					this.shouldCheckTriggerHatTutorial = true;
				}

				this.canvasMgrInstance.HideMainMenuWithDuration(0f);

				break;
			case Tutorial.State.GameplayObjective:
				instance.missionManagerInstance.DisableMission();

				instance.canvasMgrInstance.HideTitleWithDuration(0.0f);
				this.maxContinueAmount = 0;
				this.shouldCheckTriggerHatTutorial = true;
				this.canvasMgrInstance.HideMainMenuWithDuration(0f);

				PlayImmediately();
				break;
			case Tutorial.State.HaveNotFoundAHat:
				this.maxContinueAmount = 0;
				this.canvasMgrInstance.HideMainMenuWithDuration(0f);
				this.canvasMgrInstance.HideTitleWithDuration(0.0f);
				PlayImmediately();
				break;

			case Tutorial.State.SellHatsTutorial:
				instance.currentState = GameState.ExteriorShopState;
				this.canvasMgrInstance.HideMainMenuWithDuration(0f);
				this.canvasMgrInstance.HideTitleWithDuration(0.0f);
				instance.cameraInstance.CameraInExteriorShopModeWithDuration(0f);
				instance.playerInstance.PlayerInExteriorShopMode();
				instance.canvasMgrInstance.ShowFoundAHatAndNeedToSellTutorial();
				break;

			case Tutorial.State.UpgradeHatsTutorial:
				instance.currentState = GameState.ExteriorShopState;
				this.canvasMgrInstance.HideMainMenuWithDuration(0f);
				this.canvasMgrInstance.HideTitleWithDuration(0.0f);
				instance.cameraInstance.CameraInExteriorShopModeWithDuration(0f);
				instance.playerInstance.PlayerInExteriorShopMode();
				instance.canvasMgrInstance.ShowFoundAHatAndNeedToSellTutorial();
				break;

			case Tutorial.State.MetaFlowTutorial:
				instance.currentState = GameState.ExteriorShopState;
				this.canvasMgrInstance.HideMainMenuWithDuration(0f);
				this.canvasMgrInstance.HideTitleWithDuration(0.0f);
				instance.cameraInstance.CameraInExteriorShopModeWithDuration(0f);
				instance.playerInstance.PlayerInExteriorShopMode();
				instance.canvasMgrInstance.ShowMetaFlowTutorial();
				break;

			// The skippable video check runs only on a restart for players with no purchase or
			// subscription. When a video may show, the rate-me prompt is skipped. The shop-mode
			// flag is consumed once.
			case Tutorial.State.Completed:
				instance.currentState = GameState.ExteriorShopState;
				instance.cameraInstance.CameraInExteriorShopModeWithDuration(0f);
				instance.playerInstance.PlayerInExteriorShopMode();
				bool shouldShowSkippableVideoAd = false;

				if (GameSingleton.IsRestarted)
				{
					if (!Purchaser.HasPlayerPurchasedSomething && !Purchaser.IsSubscriptionActive)
					{
						shouldShowSkippableVideoAd = Yodo1SdkManager.ShouldShowSkippableVideo();
					}
				}
				if (GameSingleton.ShouldRestartTheGameInShopMode)
				{
					ShowShopMenu();
					GameSingleton.ShouldRestartTheGameInShopMode = false;
				}
				else
				{
					if (!shouldShowSkippableVideoAd)
					{
						GameSingleton.CheckShouldPopUpRateMe();
					}

					this.canvasMgrInstance.ShowMainMenu();
				}

				break;
		}
	}

	/// <summary>
	/// Same setup as `ReadyToPlay`, but with no fade delays, used when a tutorial drops the player
	/// straight into play.
	/// </summary>
	public static void PlayImmediately()
	{
		instance.currentState = GameState.ReadyToPlayState;

		instance.specialTableInstance.gameObject.SetActive(false);
		instance.canvasMgrInstance.ShowGameplay();
		instance.playerInstance.PlayerInReadyToPlayMode();
		instance.missionManagerInstance.DisableCountingDownTimer();
		instance.cameraInstance.CameraInReadyToPlayMode();

		instance.ExecuteAbilitiesAndSubscription();

		instance.missionManagerInstance.ShowMissionBannerIfAnyWithInitialDelay (1.25f);
	}

	private void ExecuteAbilitiesAndSubscription()
	{
		instance.playerInstance.ExecuteCostumeAbility();
	}

	/// <summary>
	/// Shows the gameplay UI 2 s later when a mission is active, so the mission banner shows first,
	/// and at once otherwise. `Invoke` looks up the method by name, so `ShowGameplay` must keep
	/// that name.
	/// </summary>
	public static void ReadyToPlay()
	{
		instance.currentState = GameState.ReadyToPlayState;

		instance.specialTableInstance.gameObject.SetActive(false);
		instance.canvasMgrInstance.HideMainMenuWithDuration(0.25f);
		instance.canvasMgrInstance.HideTitleWithDuration(0.5f);
		instance.missionManagerInstance.DisableCountingDownTimer();

		float delay = 2f;

		if (!instance.missionManagerInstance.AnyActiveMission())
		{
			delay = 0f;
		}


		instance.Invoke("ShowGameplay", delay);

		instance.playerInstance.PlayerInReadyToPlayMode();

		instance.cameraInstance.CameraInReadyToPlayMode();

		instance.ExecuteAbilitiesAndSubscription();

		// With a customer order banner, that banner comes at 0.5 s and the mission banner at 2.5
		// s. Without it, the mission banner takes the 0.5 s slot.
		if (instance.customerOrderManagerInstance.ShouldShowBanner())
		{
			instance.missionManagerInstance.ShowMissionBannerIfAnyWithInitialDelay (2.5f);
			instance.customerOrderManagerInstance.ShowCustomerOrderBannerWithInitialDelay (0.5f);
		}
		else
		{
			instance.missionManagerInstance.ShowMissionBannerIfAnyWithInitialDelay (0.5f);
		}
	}


	private void ShowGameplay()
	{
		instance.canvasMgrInstance.ShowGameplay();
	}

	public static void StartGame()
	{
		instance.currentState = GameState.PlayState;
		CrossPromoVideoController.HideCrossPromo();
		instance.canvasMgrInstance.HideTitleWithDuration(0.5f);
	}

	/// <summary>
	/// Keeps the minimum: reports of 40 then 25 leave 25, and a later 30 is ignored.
	/// </summary>
	public static void SetZPosOfCostumeForTutorial(float zPos)
	{
		if (zPos < instance.zPosOfFirstCostumeForTutorial)
		{
			instance.zPosOfFirstCostumeForTutorial = zPos;
		}
	}

	/// <summary>
	/// Additive, and only lasts if called after `Start`, which reassigns `maxLife` from
	/// `initMaxLife`.
	/// </summary>
	public static void SetMaxLifeWithExtraLife(int input)
	{
		instance.maxLife += input;
		instance.canvasMgrInstance.UpdateMaxLife();
	}

	public static int MaxLife
	{
		get
		{
			return instance.maxLife;
		}
	}

	/// <summary>
	/// Fires the run-end events, then either starts the mission reward flow
	/// (`FinishedRewardingMission` leads back to `CheckEvent`) or goes to `CheckEvent` directly.
	/// </summary>
	private void CheckMissions()
	{
		EventManager.TriggerEvent("PlayNumberOfGames");
		EventManager.TriggerEvent("SaveRunProgress");
		instance.missionManagerInstance.EnableCountingDownTimer();
	
		if (missionManagerInstance.IsAnyMissionCompleted())
		{
			missionManagerInstance.StartMissionToReward();
		}
		else
		{
			CheckEvent();
		}
	}

	/// <summary>
	/// Each pass first executes the reward chosen by the previous pass, then asks for the next one.
	/// If there is one, it shows its panel, and `FinishedRewardingEvent` calls back here. If there
	/// is none, it shows the restart button, which ends the chain.
	/// </summary>
	public static void CheckEvent()
	{
		if (instance.rewardEvent != null)
		{
			instance.rewardEvent.ExecuteTheReward();
		}

		if (instance.specialEventManagerInstance.CheckShouldReward())
		{
			instance.rewardEvent = instance.specialEventManagerInstance.GetTheNextRewardToExecute();

			if (instance.rewardEvent != null)
			{
				instance.canvasMgrInstance.ShowEventPanelToReward (instance.rewardEvent);
			}
			else
			{
				GameManager.ShowRestartButton();
			}
		}
		else
		{
			GameManager.ShowRestartButton();
		}
	}

	public static void FinishedRewardingEvent()
	{
		CheckEvent();
	}

	public static void FinishedRewardingMission()
	{
		CheckEvent();
	}

	public static void HideShopMenu()
	{
		instance.canvasMenuInstance.TransitionOut();
	}

	/// <summary>
	/// Returns from the interior shop to the exterior view: camera, lighting, music, main canvas
	/// and state.
	/// </summary>
	public static void ShowMainCanvas()
	{
		instance.cameraInstance.CameraInExteriorShopModeWithDuration(0f);
		instance.lightingManagerInstance.TurnOnInteriorShopLighting(false);


		SoundManager.PlayMusic(SoundManager.Music.MainMusic, 1.0f);
		instance.canvasMgrInstance.gameObject.SetActive (true);
		instance.canvasMgrInstance.TransitionIn();

		instance.currentState = GameState.ExteriorShopState;

		instance.canvasMgrInstance.UpdateButtonsAnimation();
		CrossPromoVideoController.PlayVideo();
	}

	/// <summary>
	/// `timeScale` is reset before the guard, so repeated calls still restore normal speed. With
	/// the usual maximum of 3, the first three calls offer a continue and the fourth goes to
	/// `CheckMissions`.
	/// </summary>
	public static void GameOver()
	{
		Time.timeScale = 1.0f;
		if (instance.currentState == GameState.GameOverState)
		{
			return;
		}

		if (IsPlayerDropped)
		{
			instance.cameraInstance.ShakeCamera(0.6f, 0.5f);
		}
		// The best score is persisted and reported here on every game over, not when it changes in
		// `ExtraScore`.
		ObscuredPrefs.SetInt("BestScore", instance.bestScore);
		GameSingleton.ReportScoreToLeaderboard(instance.bestScore, CONSTANTS.LEADERBOARD_BEST_SCORE);
		instance.currentState = GameState.GameOverState;
		if (instance.continueAmount < instance.maxContinueAmount)
		{
			instance.canvasMgrInstance.ShowContinue();
			if (instance.missionManagerInstance.AnyActiveMission())
			{
				instance.missionManagerInstance.ShowMissionBannerWithDelay (0f);
			}
			instance.customerOrderManagerInstance.ShowBannerWithDelay (0f);

			instance.continueAmount++;
		}
		else
		{
			instance.CheckMissions();
		}
	}

	/// <summary>
	/// Final step of the run: sets `isGameOver`, shows the result menu and stops the mission timer.
	/// </summary>
	public static void ShowRestartButton()
	{
		instance.currentState = GameState.GameOverState;
		instance.canvasMgrInstance.ShowResultMenuWithDelay (0.25f);

		instance.isGameOver = true;
		instance.missionManagerInstance.DisableTimer();
	}

	/// <summary>
	/// Reloading scene 0 rebuilds this manager. A non-async `LoadScene` completes on the next
	/// frame, so the `timeScale` reset below still applies.
	/// </summary>
	public static void RestartGame()
	{
		Debug.Log("restarting game ");
		GameSingleton.RestartLevel();
		SceneManager.LoadScene(0);
		Time.timeScale = 1f;
	}

	public void OnPressRestartGame()
	{
		SoundManager.PlayTapSFX();
		GameSingleton.VibrateLight();
	}

	/// <summary>
	/// On regaining focus it refreshes the shop and button states. On losing focus it schedules
	/// local notifications.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		instance = this;

		if (hasFocus)
		{
			instance.shopTowerInstance.UpdateShopStates();

			instance.canvasMgrInstance.UpdateButtonsAnimation();

			instance.canvasMenuInstance.UpdateShopMenuState();
		}
		else
		{
			UpdateAllLocalNotification();
		}
	}

	/// <summary>
	/// The returned index is only valid until `RemoveInactiveBalls` removes an earlier entry.
	/// Adding a ball also restarts the game-over grace delay.
	/// </summary>
	public static int AddTargetBallToCheck (TargetBall input)
	{
		instance.extraDelayBeforeGameOver = 0f;
		instance.targetBallList.Add(input);
		return instance.targetBallList.Count - 1;
	}

	public static void ResetCombo()
	{
		instance.comboMultiplier = 0;
	}

	/// <summary>
	/// Additive and refills current life. Like `SetMaxLifeWithExtraLife`, it is overwritten by
	/// `Start` if called before it.
	/// </summary>
	public static void SetStartingLifeWithExtraLife(int input)
	{
		instance.startingLife += input;
		instance.currentLife = instance.startingLife;
		instance.canvasMgrInstance.UpdateLifeWithDuration(0f, false, false);
	}

	public static void UpgradeTower()
	{
		instance.StartCoroutine("StartUpgradeTowerSequence");
	}

	/// <summary>
	/// Takes about 2.5 s: hide the menus, wait one frame, upgrade, then show the shop menu after 2
	/// s and the main menu after 0.5 s more. `WaitForSeconds` uses scaled time, so it stalls while
	/// `timeScale` is 0.
	/// </summary>
	private IEnumerator StartUpgradeTowerSequence()
	{
		instance.canvasMgrInstance.HideMainMenuWithDuration(0f);
		instance.canvasMgrInstance.HideTitleWithDuration(0f);
		HideShopMenu();
		yield return new WaitForSeconds(0f);

		instance.shopTowerInstance.UpgradeTower();

		yield return new WaitForSeconds(2f);
		ShowShopMenu();
		yield return new WaitForSeconds(.5f);
		instance.canvasMgrInstance.ShowMainMenu();
		instance.canvasMgrInstance.ShowTitle();
	}

	/// <summary>
	/// Compares enum ordinals, so tutorial states declared before `SellHatsTutorial` register
	/// nothing.
	/// </summary>
	public void UpdateAllLocalNotification()
	{
		if (instance.localNotificationInstance == null)
		{
			return;
		}
		if ((int)instance.firstTimeFlowManagerInstance.tutorialState < (int)Tutorial.State.SellHatsTutorial)
		{
			return;
		}

		localNotificationInstance.ResetBadgeNotification();


		// A mission notification is registered only when a countdown is actually running.
		if (instance.missionManagerInstance.GetTheEarliestTimeCountdown() > 0f)
		{
			localNotificationInstance.RegisterForLocalNotification (instance.missionManagerInstance.GetTheEarliestTimeCountdown(), "Infinite Pool", "New mission available. Let's go!");
		}

		instance.shopTowerInstance.RegisterForLocalNotification();

		instance.canvasMgrInstance.freeGiftInstance.RegisterForLocalNotification();

		instance.canvasMgrInstance.marketplaceButtonInstance.RegisterForLocalNotification();

		instance.specialEventManagerInstance.RegisterForLocalNotification();

		//Register for 10 o'clock tomorrow morning
		DateTime _date = System.DateTime.Now;
		_date = _date.AddDays(1);
		DateTime _TomorrowDate = new DateTime(_date.Year, _date.Month, _date.Day, 10, 0, 0);
		TimeSpan difference = _TomorrowDate - System.DateTime.Now;
		// Whole seconds of the gap: at 09:00 the target is 10:00 the next day, 1 day 1 hour, which
		// gives 90000 seconds. The value is clamped to at least 1 second.
		var totalSecsToTomorrowMorning = Mathf.Max( difference.Days * 86400 + difference.Hours * 3600 + difference.Minutes * 60 + difference.Seconds, 1);

		this.RegisterForLocalNotification(totalSecsToTomorrowMorning, "Infinite Pool", I2.Loc.LocalizationManager.GetTranslation("A customer is here! Complete their order to collect handsome rewards."));

	}

	private void RegisterForLocalNotification(float time, string title, string message)
	{
		localNotificationInstance.RegisterForLocalNotification(time, title, message);
	}

	/// <summary>
	/// Adds to the saved total without touching `thisGameCoin`, and refreshes both canvases without
	/// the coin animation.
	/// </summary>
	public static void ExtraCoinExcludeThisGameCoin(int extraCoins)
	{
		instance.coin += extraCoins;
		ObscuredPrefs.SetInt("CoinCollected", instance.coin);
		instance.canvasMgrInstance.UpdateCoinWithAnim(false);

		instance.canvasMenuInstance.UpdateCoin();
	}

	/// <summary>
	/// Saves the new total and refreshes both canvases, with the gem animation.
	/// </summary>
	public static void ExtraGem(int extraGem)
	{
		instance.gem += extraGem;
		ObscuredPrefs.SetInt("GemCollected", instance.gem);
		instance.canvasMgrInstance.UpdateGemWithAnim(true);

		instance.canvasMenuInstance.UpdateGem();
	}

	public static void ExtraCoinWithCoinBurst(int extraCoins)
	{
		instance.canvasMgrInstance.ShowExtraRewardCoin(extraCoins);
	}

	public static void ExtraGemWithGemBurst(int extraGems)
	{
		instance.canvasMgrInstance.ShowExtraRewardGem(extraGems);
	}

	public static void EnvironmentChange(Vector3 pos)
	{
		instance.cameraInstance.EnvironmentChange();
	}

	/// <summary>
	/// Stops the low-life blink when life crosses from at most 1 to above 1, then clamps to
	/// `maxLife`. For example, life 1 plus 2 with max 5 stops the blink and leaves 3, while life 4
	/// plus 3 gives 5.
	/// </summary>
	public static void ExtraLife(int amount)
	{
		if (instance.currentLife <= 1 && instance.currentLife + amount > 1)
		{
			instance.canvasMgrInstance.StopBlinkingShots();
		}
		instance.currentLife = Mathf.Min(instance.currentLife + amount, instance.maxLife);
		instance.canvasMgrInstance.UpdateLifeWithDuration(0.25f, true, true);
	}

	/// <summary>
	/// Starts the blink on the step from 2 to 1.
	/// </summary>
	public static void ReduceLife()
	{
		if (instance.currentLife > 1 && instance.currentLife - 1 <= 1)
		{
			instance.canvasMgrInstance.StartBlinkingShots();
		}
		instance.currentLife--;
		instance.canvasMgrInstance.UpdateLifeWithDuration(0f, false, false);
	}

	/// <summary>
	/// Counts the coins toward both the saved total and this run, then saves.
	/// </summary>
	public static void ExtraCoin(int input)
	{
		instance.coin += input;
		instance.thisGameCoin += input;
		ObscuredPrefs.SetInt("CoinCollected", instance.coin);
		instance.canvasMgrInstance.UpdateCoinWithAnim(true);
	}

	/// <summary>
	/// Refills lives only when below `startingLife`, so extra lives above it carry over into the
	/// new level.
	/// </summary>
	public static void ResetForNewLevel()
	{
		instance.score = 0;
		instance.currentState = GameState.PlayState;
		if (instance.currentLife < instance.startingLife)
		{
			instance.currentLife = instance.startingLife;
			instance.canvasMgrInstance.UpdateLifeWithDuration(0.25f, true, false);
		}
	}

	/// <summary>
	/// The continue offer expired or was declined: hide the banners and continue through
	/// `CheckMissions`.
	/// </summary>
	public static void RejectOrContinueCountdownFinish()
	{
		instance.missionManagerInstance.HideMissionBannerWithDelay (0f);

		instance.customerOrderManagerInstance.HideBannerWithDelay (0f);

		instance.canvasMgrInstance.HideContinueShouldRestart (false);
		instance.CheckMissions();
	}

	/// <summary>
	/// `ContinueSuccessState` keeps `Update` from ending the run during the respawn.
	/// `PlayerAlreadyRespawn` then returns to `PlayState`.
	/// </summary>
	public static void SuccessContinue()
	{
		instance.currentState = GameState.ContinueSuccessState;
		instance.playerInstance.GetReadyToRespawn();
		instance.canvasMgrInstance.ShowTutorial();
		instance.canvasMgrInstance.HideContinueShouldRestart (false);

		instance.missionManagerInstance.HideMissionBannerWithDelay (0f);

		instance.customerOrderManagerInstance.HideBannerWithDelay (0f);
		instance.cameraInstance.CameraInSuccessContinueMode();

		EventManager.TriggerEvent("ContinueTotal");

	}
	/// <summary>
	/// Resetting the lock lets the next capsule page open after the respawn.
	/// </summary>
	public static void SuccessContinueFreeGift()
	{
		instance.continueFreeGiftAmount++;

		RespawnPlayerInFreeGift();

		instance.numberOfCapsuleUnlock = 0;
	}

	public static void HideSettingMenu()
	{
		instance.canvasMenuInstance.gameObject.SetActive(false);
		instance.canvasMgrInstance.gameObject.SetActive(true);
		instance.canvasMgrInstance.UpdateButtonsAnimation();
		CrossPromoVideoController.PlayVideo();
	}

	public static void HideIAPPage()
	{
		instance.canvasMenuInstance.gameObject.SetActive(false);
		instance.canvasMgrInstance.gameObject.SetActive(true);
		instance.canvasMgrInstance.UpdateButtonsAnimation();
		CrossPromoVideoController.PlayVideo();
	}

	public static void ShowSettingMenu()
	{
		instance.canvasMenuInstance.gameObject.SetActive(true);
		instance.canvasMgrInstance.gameObject.SetActive(false);

		instance.canvasMenuInstance.ShowPage(CanvasMenuManager.Page.SettingPage);
	}

	public static void RespawnPlayerInFreeGift()
	{
		GameManager.instance.playerInstance.RespawnToSpecialTablePosition(instance.specialTablePlayerPos);
		GameManager.instance.isPlayerDropped = false;
	}

	/// <summary>
	/// Lives are granted through `ExtraLife`, so they are clamped: from 0 with 3 extra and a max of
	/// 5, life becomes 3.
	/// </summary>
	public static void PlayerAlreadyRespawn()
	{
		ExtraLife(instance.extraLifeForContinue);
		instance.currentState = GameState.PlayState;
		instance.isPlayerDropped = false;
		instance.canvasMgrInstance.HideTutorial();
	}

	/// <summary>
	/// With `comboTimer` at 3, a first score with an expired timer resets the multiplier to 0. A
	/// second score 1 s later raises it to 1 and shows the message. Every score refills the window
	/// to 3 s.
	/// </summary>
	private void CheckCombo()
	{
		if (instance.currentComboTimer > 0f)
		{
			IncreaseComboMultiplier();

			ShowMessage (this.comboString, instance.comboMultiplier);
		}
		else
		{
			ResetCombo();
		}

		instance.currentComboTimer = instance.comboTimer;
	}

	/// <summary>
	/// The clip is chosen with the multiplier before the increment, so going from 0 to 1 plays clip
	/// 0.
	/// </summary>
	public static void IncreaseComboMultiplier()
	{
		SoundManager.PlaySFXInArray(instance.comboSFX[Mathf.Min (instance.comboMultiplier, instance.maxComboSfxIndex)], instance.playerInstance.transform.position, 0.5f);
		instance.comboMultiplier = Mathf.Min(instance.comboMultiplier + 1, instance.maxComboMultiplier);
	}

	/// <summary>
	/// The `&lt;=` means a tie also sets `newBest`, but only if the previous best was above 0, so a
	/// first game ever is not flagged. The best score is saved later, in `GameOver`.
	/// </summary>
	public static void ExtraScore(int input)
	{
		instance.score += input;
		EventManager.TriggerScoreEvent("MissionScore", input);
		if (instance.bestScore <= instance.score)
		{
			if (instance.bestScore > 0)
			{
				instance.newBest = true;
			}

			instance.bestScore = instance.score;
		}

		instance.playerInstance.HappyFace();
		instance.canvasMgrInstance.OnUpdateScore();
	}

	/// <summary>
	/// Eases `timeScale` from 1 to 0 over 0.2 s. `SetUpdate(true)` runs the tween on unscaled time
	/// so that slowing time does not stall it. If play ended meanwhile, time is restored. Otherwise
	/// the game pauses with time left at 0 and shows the tutorial.
	/// </summary>
	private void ShowGameplayObjectiveTutorial()
	{
		if (instance.currentState != GameState.PlayState || isShowingGameplayObjectiveTutorial)
		{
			return;
		}

		isShowingGameplayObjectiveTutorial = true;
		var myTimeScale = 1f;
		DOTween.To(() => myTimeScale, x => myTimeScale = x, 0f, 0.2f).SetUpdate(true).OnUpdate(() => { Time.timeScale = myTimeScale; }).OnComplete(
			() =>
		{
			if(instance.currentState != GameState.PlayState)
			{
				Time.timeScale = 1f;
			}
			else
			{
				instance.currentState = GameState.PauseState;
				instance.playerInstance.ResetAim();
				instance.canvasMgrInstance.ShowGameplayObjectiveTutorial();
			}
		});
	}

	/// <summary>
	/// Score is added first, and the combo check then reads the timer as it was before this score
	/// refills it.
	/// </summary>
	public static void ExtraScore(int input, Vector3 pos, Color colorInput)
	{
		ExtraScore(input);

		instance.CheckCombo();
	}

	/// <summary>
	/// Only a switch to `PlayState` restores normal time. Other states leave `timeScale` as it is.
	/// </summary>
	public static void ChangeState(GameState inputState)
	{
		instance.currentState = inputState;

		if (inputState == GameState.PlayState)
		{
			Time.timeScale = 1f;
		}
	}

	public static void ShowMessage(string message, int extraScore)
	{
		instance.canvasMgrInstance.ShowMessage(message, extraScore);
	}

	/// <summary>
	/// Freezes time with `timeScale` 0 and saves the state that `ResumeGame` returns to.
	/// </summary>
	public static void PauseGame()
	{
		instance.previousState = instance.currentState;
		instance.currentState = GameState.PauseState;
		instance.missionManagerInstance.ShowMissionBannerWithDelay (0f);
		instance.customerOrderManagerInstance.ShowBannerWithDelay (0f);
		instance.canvasMgrInstance.ShowPauseMenu();
		instance.playerInstance.ResetAim();
		Time.timeScale = 0f;
	}

	public static void ResumeGame()
	{
		Time.timeScale = 1.0f;
		instance.currentState = instance.previousState;

		instance.missionManagerInstance.HideMissionBannerWithDelay (0f);

		instance.customerOrderManagerInstance.HideBannerWithDelay (0f);
		instance.playerInstance.ResetAim();
	}

	/// <summary>
	/// Counterpart of `UnlockCostume`: restores time and play.
	/// </summary>
	public static void FinishUnlockingCostume()
	{
		Time.timeScale = 1.0f;
		instance.currentState = GameState.PlayState;
	}

	/// <summary>
	/// Walks the list backwards so that `RemoveAt` does not skip the next entry. Inactive or
	/// flagged balls are removed with their flags cleared, so they can be registered again.
	/// </summary>
	public static void RemoveInactiveBalls()
	{
		for (int i = instance.targetBallList.Count - 1; i >= 0; i--)
		{
			if (!instance.targetBallList[i].gameObject.activeSelf)
			{
				instance.targetBallList[i].GetComponent<TargetBall>().hasBeenAdded = false;
				instance.targetBallList[i].removeMeFromGMCheck = false;
				instance.targetBallList.RemoveAt (i);
			}
			else
			{
				if (instance.targetBallList[i].removeMeFromGMCheck)
				{
					instance.targetBallList[i].hasBeenAdded = false;
					instance.targetBallList[i].removeMeFromGMCheck = false;
					instance.targetBallList.RemoveAt (i);
				}
			}
		}
	}

	/// <summary>
	/// Game over needs zero lives, no shot in progress, `PlayState`, no tracked balls and more than
	/// 0.75 s of accumulated grace. At 60 fps that is about 46 frames.
	/// </summary>
	private void Update()
	{
		if (instance.currentLife == 0 && !instance.shootingMode && instance.currentState != GameState.GameOverState && instance.currentState == GameState.PlayState)
		{
			if (targetBallList.Count > 0)
			{
				return;
			}
			if (instance.extraDelayBeforeGameOver <= 0.75f)
			{
				instance.extraDelayBeforeGameOver += Time.deltaTime;
				return;
			}
			GameOver();
		}

		if (instance.currentState == GameState.PlayState)
		{
			this.currentComboTimer -= Time.deltaTime;
			// The cast binds to z before the 7 is added: z 12.9 gives 19, and z -0.5 truncates to
			// 0 and gives 7.
			distance = (int)instance.playerInstance.transform.position.z + 7;
		}

		if (instance.shouldCheckTriggerHatTutorial)
		{
			// Fires once the player is within 10 units of the first costume: with the costume at z
			// 50, it fires at z 40.
			if ((instance.playerInstance.transform.position.z + 10f) >= instance.zPosOfFirstCostumeForTutorial)
			{
				instance.shouldCheckTriggerHatTutorial = false;
				this.ShowGameplayObjectiveTutorial();
			}
		}
	}

	public static void NormalSpeed()
	{
	}

	public static void ShootingMode()
	{
		instance.shootingMode = true;
	}

	public static void ShootCompleted()
	{
		instance.shootingMode = false;
	}






	/// <summary>
	/// The player and camera move at 0.5 s, halfway through the 1 s canvas transition.
	/// </summary>
	public static void MovePlayerToSpecialTable()
	{

		instance.canvasMgrInstance.TransitionOutAndInForDuration(1f);
		instance.canvasMgrInstance.HideTitleWithDuration(0f);
		instance.canvasMgrInstance.ShowCurrency();
		instance.canvasMgrInstance.HideMainMenuWithDuration(0f);
		instance.Invoke("StartMovingPlayerAndCameraToSpecialTable", 0.5f);
	}

	/// <summary>
	/// The spawn position is saved here so that free-gift respawns return to the same spot.
	/// </summary>
	private void StartMovingPlayerAndCameraToSpecialTable()
	{
		specialTablePlayerPos = instance.specialTableInstance.playerSpawnTransform.position;
		instance.playerInstance.MovePlayerToPosition (specialTablePlayerPos);
		instance.cameraInstance.MoveCameraToPositionAndRotation(instance.specialTableInstance.cameraMoveTransform.position, instance.specialTableInstance.cameraMoveTransform.rotation.eulerAngles, instance.specialTableInstance.minZCamera.position.z, instance.specialTableInstance.maxZCamera.position.z);
	}


	/// <summary>
	/// Returns false without deducting when the balance is short, optionally opening the purchase
	/// page on coins. Spending the exact balance is allowed and leaves 0.
	/// </summary>
	public static bool ReduceCoinBy(int amount, bool shouldOfferIAP = false)
	{
		if (amount > instance.coin)
		{
			if (shouldOfferIAP)
			{
				instance.canvasMenuInstance.gameObject.SetActive(true);
				instance.canvasMenuInstance.ShowIAPPageWith(true, false);
			}
			return false;
		}

		instance.coin -= amount;
		ObscuredPrefs.SetInt("CoinCollected", instance.coin);
		instance.canvasMgrInstance.UpdateCoinWithAnim(false);

		instance.canvasMenuInstance.UpdateCoin();
		return true;
	}

	/// <summary>
	/// Same rules as `ReduceCoinBy`, with the purchase page opened on gems.
	/// </summary>
	public static bool ReduceGemBy(int amount, bool shouldOfferIAP = false)
	{
		if (amount > instance.gem)
		{
			if (shouldOfferIAP)
			{
				instance.canvasMenuInstance.gameObject.SetActive(true);
				instance.canvasMenuInstance.ShowIAPPageWith(false, true);
			}
			return false;
		}

		instance.gem -= amount;
		ObscuredPrefs.SetInt("GemCollected", instance.gem);
		instance.canvasMgrInstance.UpdateGemWithAnim(false);

		instance.canvasMenuInstance.UpdateGem();
		return true;
	}

	public static void PurchaseSpecialBundleOffer()
	{
		instance.canvasMenuInstance.HideIAPPageShouldShowMainMenu(false);
		instance.StartCoroutine("ShowSpecialBundleOffer");
		Purchaser.PurchaseSpecialBundleOffer();
	}

	/// <summary>
	/// Reveals three shop objects 1 s apart, then restores the title and main menu 2 s later, about
	/// 4 s in all.
	/// </summary>
	IEnumerator ShowSpecialBundleOffer()
	{
		instance.shopTowerInstance.ShowFreeContinueObject(1f);

		yield return new WaitForSeconds(1f);
		instance.shopTowerInstance.ShowUnlimitedMissionObject(1f);

		yield return new WaitForSeconds(1f);
		instance.shopTowerInstance.ShowCoinDoublerObject(1f);

		yield return new WaitForSeconds(2f);
		instance.canvasMgrInstance.ShowTitle();
		instance.canvasMgrInstance.ShowMainMenu();
	}

	public static void CompletedMetaFlowTutorial()
	{
		instance.firstTimeFlowManagerInstance.CompletedMetaFlowTutorial();
		instance.canvasMgrInstance.ShowMainMenu();
		instance.canvasMgrInstance.ShowTitle();
	}

	/// <summary>
	/// The purchased object is revealed and the menus return after 2 s through a name-based
	/// `Invoke`.
	/// </summary>
	public static void PurchaseUnlimitedMission()
	{
		instance.shopTowerInstance.ShowUnlimitedMissionObject(1f);
		instance.Invoke("ShowMainMenuAfterShowingIAP", 2f);
		Purchaser.PurchaseUnlimitedMission();
	}

	public static void PurchaseCoinDoubler()
	{
		instance.shopTowerInstance.ShowCoinDoublerObject(1f);
		instance.Invoke("ShowMainMenuAfterShowingIAP", 2f);
		Purchaser.PurchaseCoinDoubler();
	}

	public static void PurchaseFreeContinue()
	{
		instance.shopTowerInstance.ShowFreeContinueObject(1f);
		instance.Invoke("ShowMainMenuAfterShowingIAP", 2f);

		Purchaser.PurchaseFreeContinue();
	}

	private void ShowMainMenuAfterShowingIAP()
	{
		instance.canvasMgrInstance.ShowTitle();
		instance.canvasMgrInstance.ShowMainMenu();
	}

	public static void PlayerDropped()
	{
		SoundManager.PlaySFXInArray(instance.playerDropSFX, instance.playerInstance.transform.position, 1f);
		instance.isPlayerDropped = true;
	}

	/// <summary>
	/// Acts only in `PlayState`: freezes time, pauses and shows the unlock page.
	/// `FinishUnlockingCostume` resumes play. The analytics count is read after the unlock, so it
	/// includes this costume.
	/// </summary>
	public static void UnlockCostume (CostumeInfo costumeInfo)
	{
		if (instance.currentState != GameState.PlayState)
		{
			return;
		}
		Time.timeScale = 0f;
		instance.numberOfNewCostume++;
		CostumeManager.UnlockCostumeWithID (costumeInfo.costumeID);
		instance.canvasMgrInstance.unlockCostumePageInstance.gameObject.SetActive(true);
		instance.playerInstance.ResetAim();
		instance.currentState = GameState.PauseState;


		EventManager.TriggerEvent("CostumeUnlock");
		instance.canvasMgrInstance.unlockCostumePageInstance.UnlockCostume (costumeInfo, false);

		string eventName = "CostumeProgress";
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams.Add ("CostumeUnlock", CostumeManager.NumberOfUnlockedCostume);
		eventParams.Add ("CostumeID", costumeInfo.costumeID);

		Analytics.CustomEvent (eventName, eventParams);
	}

	/// <summary>
	/// Unlike `UnlockCostume`, it runs in any state and does not pause, count or send analytics.
	/// </summary>
	public static void UnlockCostumeForEventReward (CostumeInfo costumeInfo)
	{
		CostumeManager.UnlockCostumeWithID (costumeInfo.costumeID);
		instance.canvasMgrInstance.unlockCostumePageInstance.gameObject.SetActive(true);
		instance.playerInstance.ResetAim();
		instance.canvasMgrInstance.unlockCostumePageInstance.UnlockCostume (costumeInfo, true);
	}

	public static void UnlockCharacter (CharacterBallInfo characterInfo)
	{
		CharacterManager.UnlockCharacterWithID (characterInfo.characterID);
		instance.canvasMgrInstance.unlockCharacterPageInstance.gameObject.SetActive(true);
		instance.playerInstance.ResetAim();
		instance.canvasMgrInstance.unlockCharacterPageInstance.UnlockCharacter (characterInfo);

		string eventName = "CharacterProgress";
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams.Add ("CharacterUnlock", CharacterManager.NumberOfCharacterUnlocked);
		eventParams.Add ("CharacterID", characterInfo.characterID);

		Analytics.CustomEvent (eventName, eventParams);
	}

	/// <summary>
	/// `ShowCanvasMenu` runs as a callback once the main canvas has transitioned out.
	/// </summary>
	public static void ShowShopMenu()
	{
		instance.canvasMgrInstance.TransitionOutWithDelegate (ShowCanvasMenu);
		instance.cameraInstance.ClearEnvironment();
		if (instance.isGameOver)
		{
			instance.shopTowerInstance.UpdateHatsOnFloors();
		}
	}

	public static void ShowSubscriptionPanel()
	{
		instance.currentState = GameState.InteriorShopState;
		instance.canvasMgrInstance.HideTitleWithDuration(0f);
		instance.canvasMgrInstance.HideMainMenuWithDuration(0f);
		instance.canvasMenuInstance.gameObject.SetActive(true);
		instance.canvasMenuInstance.ShowSubscriptionPanel();
		instance.canvasMenuInstance.ShowSubscriptionPanel();
	}

	public static void HideSubscriptionPanel()
	{
		instance.currentState = GameState.ExteriorShopState;
		instance.canvasMenuInstance.HideSubscriptionPanel();
	}

	/// <summary>
	/// Switches to the interior shop: menu canvas on the shop page, shop music, camera and
	/// lighting.
	/// </summary>
	public static void ShowCanvasMenu()
	{
		instance.canvasMenuInstance.gameObject.SetActive(true);
		instance.canvasMenuInstance.TransitionIn();
		instance.canvasMenuInstance.ShowPage(CanvasMenuManager.Page.ShopPage);
		instance.currentState = GameState.InteriorShopState;

		SoundManager.PlayMusic(SoundManager.Music.ShopMusic, 1f);

		instance.cameraInstance.CameraInInteriorShopModeWithDuration(0f);
		instance.lightingManagerInstance.TurnOnInteriorShopLighting(true);
	}

	/// <summary>
	/// Depth-first: the root and every descendant get the layer, with recursion as deep as the
	/// hierarchy.
	/// </summary>
	public static void SetLayerOnAllRecursive(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform childTransform in obj.transform)
		{
			GameManager.SetLayerOnAllRecursive(childTransform.gameObject, layer);
		}
	}

	/// <summary>
	/// Only `PlayState` lets `Update` count the combo timer and check for game over.
	/// `GameOverState` makes `GameOver` return early.
	/// </summary>
	public enum GameState
	{
		ReadyToPlayState,
		PlayState,
		GameOverState,
		PauseState,
		InteriorShopState,
		ContinueSuccessState,
		ExteriorShopState,
		SpecialTableState,
	}
}
