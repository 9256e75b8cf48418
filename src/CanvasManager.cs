/*
 * Runs the game's main canvas. It slides the title, the main menu and the gameplay HUD (score,
 * best score, shots and life, coins and gems) in and out, plays circle-wipe transitions and pop-up
 * texts, and passes button presses to GameManager and the panel controllers. Awake builds the
 * pools, hides the life and shot HUD and raises the gameplay items by 450. Start then adapts the
 * layout to the device flag and refreshes the life, the buttons and the event objects. Nearly all
 * motion is DOTween tweens, and most methods kill an element's running tweens before they start
 * new ones.
 */
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using TextFx;
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour {
    public delegate void CallBackFunction();

    /// <summary>
    /// Stored in PlayerPrefs as an int, where 0 means false and any other value means true. A
    /// missing key reads as 0, so on a fresh install Start activates loginPrefab.
    /// </summary>
    public static bool IsShowPolicy
    {
        get { return PlayerPrefs.GetInt("IsShowPolicy", 0) != 0; }
        set { PlayerPrefs.SetInt("IsShowPolicy", value ? 1 : 0); }
    }
    
    /// <summary>
    /// Anchored Y at which ShowMessage places each reward text. When the device flag is set, Start
    /// lowers it by offsetForIPhoneX, so -120 becomes -190.
    /// </summary>
    private float comboTextYPos = -120f;
    /// <summary>
    /// ShowTitle slides the title to this anchored Y. HideTitleWithDuration instead sends it to
    /// 450.
    /// </summary>
    private float yPosShowTitle = -80f;
    /// <summary>
    /// Absolute target Y for gameplayItem entries from index 2 upward in ShowGameplay, and for
    /// indices 2 and 3 in ShowCurrency. Those entries do not move relative to where they currently
    /// sit.
    /// </summary>
    private float yPosShowCurrency = -50f;
    
    /// <summary>
    /// Order matters here. Index 0 is shifted down on the device flag. Indices 0 and 1 slide
    /// relative to their own position, while 2 and above slide to yPosShowCurrency.
    /// </summary>
    public RectTransform[] gameplayItem;
    public RectTransform[] mainMenuItem;
    public MyButton shopButton;
    public Animator marketplaceAnimator;
    public MyButton freeGiftButton;
    public GameObject shopNotifBadge;
    public GameObject characterNotifBadge;
    public Text scoreText;
    public Text bestScoreText;
    public GameObject exclamationObject;
    public ResultMenuController resultMenuInstance;
    public Button pauseButton;
    public MarketplaceButtonController marketplaceButtonInstance;
    [HideInInspector] public EventButtonController eventButtonInstance;
    public Transform gameplayTextSlot;
    public TextFxUGUI[] specialEventTextFX;
    [HideInInspector] public TextFxUGUI activeTableSpecialEventTextFX;

    [Header("Shots UI")] 
    public Color redColor;
    public CanvasGroup shotsCanvasGroup;
    public CanvasGroup shotCanvasBlink;
    public Text shotsText;
    public Text lifeText;
    public Text maxLifeText;
    /// <summary>
    /// The looping scale started by ShakeLifeHUD. It is checked with IsPlaying so a second loop is
    /// never stacked, and StopShakeLifeHUD and UpdateLifeWithDuration kill it.
    /// </summary>
    private Tween lifeHUDShakeTween;
    /// <summary>
    /// Endless yoyo colour sequence. StartBlinkingShots kills any earlier one before it builds a
    /// new one.
    /// </summary>
    private Sequence shotBlinkingSequence;
    /// <summary>
    /// Captured in Awake before any tween runs, so the shake can always return the life holder to
    /// its laid-out scale.
    /// </summary>
    private Vector3 lifeHUDOriginalScale;
    /// <summary>
    /// ShowLifeCanvasGroup sets this and HideLifeCanvasGroupWithDelay clears it. After an animated
    /// life update, the shots HUD fades out after 4 seconds only while it is false.
    /// </summary>
    private bool shouldShowLifeHUD;

    [Space]
    public Text coinText;
    public RectTransform coinHUD;
    public Text gemText;
    public RectTransform gemHUD;

    private Transform playerTransform;
    public ContinueMenuController continueMenuInstance;
    public ContinueFreeGiftMenuController continueFreeGiftInstance;
    public AreaInfoController areaInfoInstance;
    public CharacterPanelController characterPanelInstance;
    [HideInInspector] public EventPanelController eventPanelInstance;
    public GameObject[] eventPanelList;
    public GameObject[] eventButtonList;

    public CanvasGroup tapToPlaceBallGroup;
    private Tween tapToPlaceBallSequence;

    public RewardingTextController rewardingTextPrefab;
    public CanvasGroup extraLifePrefab;
    public CanvasGroup extraCoinPrefab;

    public RectTransform titleTransform;

    public PauseMenuController pauseMenuInstance;
    public RectTransform lifeHolderTransform;

    public UnlockPageController unlockCostumePageInstance;
    public UnlockCharacterPageController unlockCharacterPageInstance;

    public NewsPanelController newsPanelInstance;
    public FreeGiftController freeGiftInstance;

    /// <summary>
    /// Pools for reward texts and extra-life markers. An entry counts as free while its GameObject
    /// is inactive. Entries are never removed, so each pool only grows when every existing entry is
    /// busy.
    /// </summary>
    private List<RewardingTextController> rewardingTextList;
    private List<CanvasGroup> extraLifeList;

    public CanvasGroup mainOverlay;
    public RectTransform circleTransition;
    /// <summary>
    /// Number of reward messages still on screen. Each new message waits 0.1 s per message already
    /// showing; for example, a third message arriving while two are shown starts after 0.2 s.
    /// </summary>
    private int showingMessageCount;

    /// <summary>
    /// Stays 0 unless the device flag is set in Start, where it becomes 70.
    /// </summary>
    private float offsetForIPhoneX;

    /// <summary>
    /// Latches the first time ShowNewBest runs, so later score changes don't restart the best-score
    /// fade. No code in this class clears it.
    /// </summary>
    private bool isShowingNewBest;

    public CoinBurstAnimController coinBurstAnim;
    public GemBurstAnimController gemBurstAnim;

    public GameObject loginPrefab;
    public GameObject oppoMoreGame;

    public TutorialStopTheBallController gameplayMechanicTutorialInstance;
    public TutorialGameObjectiveController gameplayObjectiveTutorialInstance;
    public TutorialController foundHatTutorialAndNeedToSellInstance;
    public TutorialMetaFlowController tutorialMetaFlowInstance;

    /// <summary>
    /// Localised once in Awake, then filled with the best score through string.Format's {0} slot.
    /// </summary>
    private string bestDescription;
    private string newBestDescription;

    /// <summary>
    /// Set in Start when the stored best score is 0. It stops OnUpdateScore from fading in the
    /// new-best text for the rest of this session.
    /// </summary>
    private bool firstTimeUser;
    
    /// <summary>
    /// Kept so that a quick second update can kill a pending 1.5x punch before it starts another
    /// one.
    /// </summary>
    private Tween coinScaleAnimTween;
    private Tween gemScaleAnimTween;

    [HideInInspector]
    public SpecialEventController activeTableSpecialEventInstance;

    protected CallBackFunction callbackFct;

    /// <summary>
    /// Dereferences GameManager.instance.playerInstance, so GameManager's instance must already be
    /// set when this Awake runs.
    /// </summary>
    private void Awake()
    {
        rewardingTextList = new List<RewardingTextController>();
        extraLifeList = new List<CanvasGroup>();

        // Hides the life holder through its CanvasGroup alpha rather than deactivating it, so
        // Update and the scale tweens keep working on its transform.
        lifeHolderTransform.GetComponent<CanvasGroup>().alpha = 0;

        playerTransform = GameManager.instance.playerInstance.transform;
        // Read before any tween touches the holder, so the value is the laid-out scale.
        lifeHUDOriginalScale = lifeHolderTransform.localScale;

        shotsCanvasGroup.alpha = 0f;

        // Lifts every gameplay item 450 above its laid-out position. ShowGameplay later slides
        // items 0 and 1 back down by the same 450.
        MoveGameplayItemOffscreen();

        // local description text
        bestDescription = LocalizationManager.GetTranslation("Best: {0}");
        newBestDescription = LocalizationManager.GetTranslation("NEW BEST: {0}");
    }

    void Start()
    {
        // Fills the score and best-score texts before the first-time check below runs.
        OnUpdateScore();

        // A best score of 0 marks a first-time player. The best text fades out in 0.1 s, and
        // firstTimeUser keeps OnUpdateScore from showing it as a new best.
        if (GameManager.BestScore == 0)
        {
            firstTimeUser = true;
            bestScoreText.DOFade(0, 0.1f);
        }

        // With the device flag set, the scaler matches on width (0). The circle transition then
        // moves down 120 and the first gameplay item moves down 70. Otherwise the scaler matches
        // on height (1).
        if (GameSingleton.IsiPhoneX)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
            offsetForIPhoneX = 70;
            comboTextYPos -= offsetForIPhoneX;
            Vector2 pos = circleTransition.anchoredPosition;
            pos.y -= 120;
            circleTransition.anchoredPosition = pos;
            
            pos = gameplayItem[0].anchoredPosition;
            pos.y -= offsetForIPhoneX;
            gameplayItem[0].anchoredPosition = pos;
        }
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        }

        // Non-animated call, so the life text is written at once with no scale pop.
        UpdateLifeWithDuration(0, false, false);
        UpdateMaxLife();
        UpdateButtonsAnimation();
        UpdateEventObjects();
        
        // The login object shows until IsShowPolicy has been stored as true.
        if (!IsShowPolicy)
        {
            loginPrefab.SetActive(true);
        }
        else
        {
            loginPrefab.SetActive(false);
        }
        
        oppoMoreGame.SetActive(Yodo1SdkManager.IS_OPPO_CHAOXIUXIAN);
    }

    /// <summary>
    /// Does two separate lookups. The active table event selects which TextFx entry
    /// SetSpecialEventTextFX and ShowSpecialEventTextFX use. The live event, if it is running or
    /// counting down, selects the panel and button at its specialEventIndex, and that index must
    /// fit the arrays. When no live event qualifies, eventPanelInstance and eventButtonInstance
    /// stay as they were, which is why several methods null-check eventButtonInstance.
    /// </summary>
    private void UpdateEventObjects()
    {
        activeTableSpecialEventInstance = GameManager.instance.specialEventManagerInstance.GetActiveTableSpecialEvent();

        if (activeTableSpecialEventInstance != null)
        {
            int index = activeTableSpecialEventInstance.specialEventIndex;
            activeTableSpecialEventTextFX = specialEventTextFX[index];
        }
        
        SpecialEventController liveSpecialEvent = GameManager.instance.specialEventManagerInstance.GetLiveSpecialEvent();

        if (liveSpecialEvent == null)
        {
            return;
        }

        int eventIndex = liveSpecialEvent.specialEventIndex;
        if (liveSpecialEvent.isEventActive || liveSpecialEvent.isEventInactiveAndCountingDown)
        {
            eventPanelInstance = eventPanelList[eventIndex].GetComponent<EventPanelController>();
            eventPanelInstance.UpdateProgressImage();

            eventButtonInstance = eventButtonList[eventIndex].GetComponent<EventButtonController>();
            eventButtonInstance.gameObject.SetActive(true);
            eventButtonInstance.UpdateTimeRemaining();
        }
    }

    /// <summary>
    /// Shows the character badge exactly when CharacterManager reports a new character.
    /// </summary>
    public void UpdateCharacterBadge()
    {
        if (CharacterManager.IsAnyCharacterNew())
        {
            characterNotifBadge.SetActive(true);
        }
        else
        {
            characterNotifBadge.SetActive(false);
        }
    }

    /// <summary>
    /// The shop button is highlighted and badged when the shop tower needs an action or the
    /// customer orders haven't been seen in the shop. Otherwise it is reset to normal. After that
    /// it refreshes the character badge and the timers on the gift, marketplace and event buttons.
    /// </summary>
    public void UpdateButtonsAnimation()
    {
        if (GameManager.instance.shopTowerInstance.AnyActionsRequired())
        {
            shopButton.HightlightButton();
            shopNotifBadge.SetActive(true);
        }
        else if (GameManager.instance.customerOrderManagerInstance.hasBeenSeenInShop == false)
        {
            shopButton.HightlightButton();
            shopNotifBadge.SetActive(true);
        }
        else
        {
            shopButton.NormalButton();
            shopNotifBadge.SetActive(false);
        }

        // Runs on every refresh once floor upgrades pass 2; the sale timer starts only the first time.
        if (GameManager.instance.shopTowerInstance.GetNumberOfFloorUpgrades() > 2)
        {
            Purchaser.StartSpecialOfferSaleTimerNow();
        }

        UpdateCharacterBadge();
        freeGiftInstance.UpdateTimeRemaining();
        marketplaceButtonInstance.UpdateTimeRemaining();
        
        if (eventButtonInstance != null)
        {
            eventButtonInstance.UpdateTimeRemaining();
        }
    }

    /// <summary>
    /// Depends on UpdateEventObjects having found an active table event; otherwise
    /// activeTableSpecialEventTextFX is still unset.
    /// </summary>
    public void SetSpecialEventTextFX(string inputText)
    {
        activeTableSpecialEventTextFX.text = inputText;
    }

    /// <summary>
    /// Pops the text from scale 0 to 1 over 0.25 s, plays its TextFx animation, then shrinks it
    /// away over 0.15 s. The scale is reset to zero only when the object was inactive. A repeat
    /// call on visible text kills the current tweens and grows from the current scale, and the
    /// camera's goal particles play every time.
    /// </summary>
    public void ShowSpecialEventTextFX(Vector3 pos)
    {
        if (!activeTableSpecialEventTextFX.IsActive())
        {
            activeTableSpecialEventTextFX.gameObject.SetActive(true);
            activeTableSpecialEventTextFX.transform.localScale = Vector3.zero;
        }
        
        // Stops a pending shrink from an earlier call, which would otherwise collapse the text
        // while it grows again.
        activeTableSpecialEventTextFX.transform.DOKill();

        activeTableSpecialEventTextFX.transform.DOScale(Vector3.one, 0.25f)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                activeTableSpecialEventTextFX.AnimationManager.PlayAnimation(0.0f, () =>
                {
                    activeTableSpecialEventTextFX.transform.DOScale(Vector3.zero, 0.15f)
                        .SetEase(Ease.InBack);
                });
            });
        
        GameManager.instance.cameraInstance.PlayGoalParticleFX();
    }

    /// <summary>
    /// Covers the screen with the overlay, then grows the circle from 0 to 20x over 0.5 s. When
    /// that finishes, both the circle and the overlay are deactivated. The news panel opens only
    /// once the first-time tutorial state is Completed.
    /// </summary>
    public void TransitionIn()
    {
        mainOverlay.alpha = 1;
        circleTransition.transform.localScale = new Vector2(0, 0);
        circleTransition.gameObject.SetActive(true);
        mainOverlay.gameObject.SetActive(true);
        if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState == Tutorial.State.Completed)
        {
            newsPanelInstance.gameObject.SetActive(true);
            newsPanelInstance.ShowNewsPanel();
        }
        
        // InQuart eases in, so the circle starts slowly and sweeps fastest at the end.
        circleTransition.transform.DOScale(new Vector2(20, 20), duration: 0.5f)
            .SetEase(Ease.InQuart)
            .OnComplete(() =>
            {
                circleTransition.gameObject.SetActive(false);
                mainOverlay.gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// Shrinks the circle to 0 over 0.25 s and holds it closed for duration seconds through
    /// SetDelay. It then grows back to 20x over 0.5 s; for duration 1 the whole wipe takes about
    /// 1.75 s.
    /// </summary>
    public void TransitionOutAndInForDuration(float duration)
    {
        mainOverlay.alpha = 1;
        circleTransition.gameObject.SetActive(true);
        mainOverlay.gameObject.SetActive(true);

        circleTransition.transform.DOScale(new Vector2(0, 0), 0.25f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            circleTransition.transform.DOScale(new Vector2(20, 20), 0.5f).SetEase(Ease.InQuart).SetDelay(duration).OnComplete(() =>
            {
                circleTransition.gameObject.SetActive(false);
                mainOverlay.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Hides the ad banner and shrinks the circle over 0.25 s. The game restarts only when that
    /// shrink completes, so the screen is already covered. The overlay is left active for the
    /// restart.
    /// </summary>
    public void TransitionOutAndRestart()
    {    
        Yodo1SdkManager.HideAdBanner();
        mainOverlay.alpha = 1;
        circleTransition.gameObject.SetActive(true);
        mainOverlay.gameObject.SetActive(true);

        circleTransition.transform.DOScale(new Vector2(0, 0), 0.25f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            GameManager.RestartGame();
        });
    }

    /// <summary>
    /// A faster 0.15 s close. On completion the circle and overlay are turned off, the callback
    /// runs, and then this canvas's own GameObject is deactivated, so the callback still runs while
    /// the canvas is active.
    /// </summary>
    public void TransitionOutWithDelegate(CallBackFunction myCallBack)
    {
        mainOverlay.alpha = 1;
        circleTransition.gameObject.SetActive(true);
        mainOverlay.gameObject.SetActive(true);
        
        circleTransition.transform.DOScale(new Vector2(0, 0), 0.15f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            circleTransition.gameObject.SetActive(false);
            mainOverlay.gameObject.SetActive(false);
            myCallBack();
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Closes the character panel at once, returns the camera to the exterior shop view over 0.25
    /// s, and brings back the menu and title.
    /// </summary>
    public void HideCharacterPanel()
    {
        characterPanelInstance.HideMenuWithDelay(0);
        GameManager.instance.cameraInstance.CameraInExteriorShopModeWithDuration(0.25f);
        ShowMainMenu();
        ShowTitle();
    }

    /// <summary>
    /// Closes the area info panel at once and restores the main menu and title.
    /// </summary>
    public void HideAreaInfoPanel()
    {
        areaInfoInstance.HideMenuWithDelay(0);
        ShowMainMenu();
        ShowTitle();
    }

    /// <summary>
    /// When the map manager allows a switch, the map changes straight away. Otherwise the area info
    /// panel opens and the title and menu slide out.
    /// </summary>
    public void OnPressMapButton()
    {
        SoundManager.PlayTapSFX();

        if (GameManager.instance.mapManagerInstance.AbleToSwitchMap())
        {
            GameManager.ChangeMap();
        }
        else
        {
            areaInfoInstance.gameObject.SetActive(true);
            areaInfoInstance.ShowAreaInfoPanel();
            HideTitleWithDuration(0.25f);
            HideMainMenuWithDuration(0.15f);
        }
    }

    /// <summary>
    /// Depends on UpdateEventObjects having set eventPanelInstance.
    /// </summary>
    public void OnPressEventButton()
    {
        SoundManager.PlayTapSFX();

        eventPanelInstance.gameObject.SetActive(true);
        eventPanelInstance.ShowEventPanel();
        HideMainMenuWithDuration(0.15f);
    }

    /// <summary>
    /// Opens the event panel in reward mode without hiding the main menu.
    /// </summary>
    public void ShowEventPanelToReward(MyReward eventReward)
    {
        eventPanelInstance.gameObject.SetActive(true);
        eventPanelInstance.ShowEventPanelToReward(eventReward);
    }

    /// <summary>
    /// Hides the event panel at once and restores the menu and title.
    /// </summary>
    public void HideEventPanel()
    {
        eventPanelInstance.HideMenuWithDelay(0);
        ShowMainMenu();
        ShowTitle();
    }

    /// <summary>
    /// Also moves the camera into its character menu view over the same 0.25 s the title uses to
    /// leave.
    /// </summary>
    public void OnPressCharacterButton()
    {
        SoundManager.PlayTapSFX();

        characterPanelInstance.gameObject.SetActive(true);
        characterPanelInstance.ShowCharacterPanel();
        HideTitleWithDuration(0.25f);
        HideMainMenuWithDuration(0.15f);
        GameManager.instance.cameraInstance.CameraInCharacterMenuModeWithDuration(0.25f);
    }

    public void OnPressLeaderboardButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        GameSingleton.ShowLeaderboard();
    }

    /// <summary>
    /// Brings back the title and menu only in ExteriorShopState; in any other state it does
    /// nothing.
    /// </summary>
    public void ShouldShowMainMenu()
    {
        if (GameManager.CurrentState == GameManager.GameState.ExteriorShopState)
        {
            ShowTitle();
            ShowMainMenu();
        }
    }

    /// <summary>
    /// Refreshes the IAP timer before the page opens, so it doesn't show stale time. The two false
    /// arguments are passed to ShowIAPPageWith as they are.
    /// </summary>
    public void OnPressMarketplaceButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();

        HideTitleWithDuration(0.5f);
        HideMainMenuWithDuration(0.25f);

        GameManager.instance.canvasMenuInstance.gameObject.SetActive(true);
        GameManager.instance.canvasMenuInstance.iAPManagerInstance.UpdateTimeRemaining();
        GameManager.instance.canvasMenuInstance.ShowIAPPageWith(false, false);
    }

    public void OnPressSettingButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        GameManager.ShowSettingMenu();
    }

    public void OnPressShopButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        GameManager.ShowShopMenu();
    }

    /// <summary>
    /// Kills any pending fade, including a delayed hide from HideLifeCanvasGroupWithDelay, before
    /// it fades the shots HUD in over 0.2 s.
    /// </summary>
    public void ShowLifeCanvasGroup()
    {
        shouldShowLifeHUD = true;
        shotsCanvasGroup.DOKill();
        shotsCanvasGroup.DOFade(1, 0.2f);
    }

    /// <summary>
    /// The fade-out starts after delay seconds. A later ShowLifeCanvasGroup or ShakeLifeHUD cancels
    /// it through DOKill.
    /// </summary>
    public void HideLifeCanvasGroupWithDelay(float delay)
    {
        shouldShowLifeHUD = false;
        shotsCanvasGroup.DOKill();
        shotsCanvasGroup.DOFade(0, 0.25f).SetDelay(delay);
    }

    /// <summary>
    /// DOKill(true) completes the running title tween at once instead of dropping it, so its
    /// OnComplete still fires. ShowTitle relies on this to run any pending deactivation before it
    /// reactivates the title.
    /// </summary>
    public void HideTitleWithDuration(float duration)
    {
        titleTransform.DOKill(true);
        titleTransform.DOAnchorPosY(450, duration).SetEase(Ease.InBack).OnComplete(() =>
            {
                titleTransform.gameObject.SetActive(false);
            }
        );
    }

    public void ShowTitle()
    {
        titleTransform.DOKill(true);
        titleTransform.gameObject.SetActive(true);
        titleTransform.DOAnchorPosY(yPosShowTitle, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Turns off the button animators before scaling, so they stop driving those buttons while the
    /// scale tweens run. The items shrink to zero but stay active, and the timer components and
    /// cross-promo are switched off.
    /// </summary>
    public void HideMainMenuWithDuration(float duration)
    {
        freeGiftButton.DisableAnimator();
        marketplaceAnimator.enabled = false;
        shopButton.DisableAnimator();

        for (int i = 0; i < mainMenuItem.Length; i++)
        {
            mainMenuItem[i].DOScale(Vector3.zero, duration).SetEase(Ease.InBack);
        }
        
        freeGiftInstance.enabled = false;
        marketplaceButtonInstance.enabled = false;
        if (eventButtonInstance != null)
        {
            eventButtonInstance.enabled = false;
        }

        CrossPromoVideoController.HideCrossPromo();
    }

    public void ShowGameplayObjectiveTutorial()
    {
        gameplayObjectiveTutorialInstance.gameObject.SetActive(true);
    }

    public void HideFoundAHatTutorial()
    {
        foundHatTutorialAndNeedToSellInstance.gameObject.SetActive(false);
    }

    public void ShowFoundAHatAndNeedToSellTutorial()
    {
        foundHatTutorialAndNeedToSellInstance.gameObject.SetActive(true);
        foundHatTutorialAndNeedToSellInstance.ShowTutorial();
    }

    public void ShowMetaFlowTutorial()
    {
        tutorialMetaFlowInstance.gameObject.SetActive(true);
    }

    public void ShowGameplayMecanicTutorial()
    {
        gameplayMechanicTutorialInstance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reverses HideMainMenuWithDuration: it reactivates the items, scales them to 1 over 0.25 s,
    /// re-enables the timers and animators, then refreshes highlights and badges.
    /// </summary>
    public void ShowMainMenu()
    {
        for (int i = 0; i < mainMenuItem.Length; i++)
        {
            mainMenuItem[i].gameObject.SetActive(true);
            mainMenuItem[i].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        }

        oppoMoreGame.SetActive(Yodo1SdkManager.IS_OPPO_CHAOXIUXIAN);
        
        freeGiftInstance.enabled = true;
        marketplaceButtonInstance.enabled = true;
        
        if (eventButtonInstance != null)
        {
            eventButtonInstance.enabled = true;
        }

        marketplaceAnimator.enabled = true;
        shopButton.EnableAnimator();
        freeGiftButton.EnableAnimator();
        UpdateButtonsAnimation();
    }

    /// <summary>
    /// The shift is relative, so two calls without ShowGameplay in between leave the items 900
    /// above their layout.
    /// </summary>
    public void MoveGameplayItemOffscreen()
    {
        for (int i = 0; i < gameplayItem.Length; i++)
        {
            Vector2 pos = gameplayItem[i].anchoredPosition;
            pos.y += 450;
            gameplayItem[i].anchoredPosition = pos;
        }
    }

    /// <summary>
    /// Shows the coin burst for amount; the gem version below works the same way.
    /// </summary>
    public void ShowExtraRewardCoin(int amount)
    {
        coinBurstAnim.gameObject.SetActive(true);
        coinBurstAnim.AnimateAmountWithScaleDown(amount, true, 0f, true);
    }

    public void ShowExtraRewardGem(int amount)
    {
        gemBurstAnim.gameObject.SetActive(true);
        gemBurstAnim.AnimateAmountWithScaleDown(amount, true, 0f, true);
    }

    /// <summary>
    /// Each item starts 0.1 s after the one before, so item 3 begins at 0.3 s. Items 0 and 1 drop
    /// 450 from their current Y because DOKill here doesn't complete earlier tweens. Unless this
    /// run has a new best, the best score fades out after 3 s.
    /// </summary>
    public void ShowGameplay()
    {
        for (int i = 0; i < gameplayItem.Length; i++)
        {
            gameplayItem[i].DOKill();
            if (i >= 2)
            {
                gameplayItem[i].DOAnchorPosY(yPosShowCurrency, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f * i);
            }
            else
            {
                gameplayItem[i].DOAnchorPosY(gameplayItem[i].anchoredPosition.y - 450, 0.5f).SetEase(Ease.OutBack)
                    .SetDelay(0.1f * i);
            }
        } 
        
        if (!GameManager.NewBest)
        {
            bestScoreText.DOFade(0, 0.5f).SetDelay(3f);
        }
    }

    /// <summary>
    /// Clears ShouldRestartTheGameInShopMode before GameManager.RestartGame runs.
    /// </summary>
    public void OnPressRestartGame()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        GameSingleton.ShouldRestartTheGameInShopMode = false;
        GameManager.RestartGame();
    }

    /// <summary>
    /// Stops the life shake and hides the pause button. The shots HUD fades after 2 s and the best
    /// score is shown again before the continue menu animates in.
    /// </summary>
    public void ShowContinue()
    {
        StopShakeLifeHUD();
        HideLifeCanvasGroupWithDelay(2f);
        pauseButton.gameObject.SetActive(false);
        bestScoreText.DOFade(1, 0.5f);

        continueMenuInstance.gameObject.SetActive(true);
        continueMenuInstance.AnimateMenuIn();
    }

    public void ShowContinueFreeGift()
    {
        continueFreeGiftInstance.gameObject.SetActive(true);
        continueFreeGiftInstance.AnimateMenuIn();
    }

    /// <summary>
    /// The pause button comes back only when play continues. The best score hides again unless it
    /// is a new best.
    /// </summary>
    public void HideContinueShouldRestart(bool shouldRestart)
    {
        pauseButton.gameObject.SetActive(!shouldRestart);

        if (!GameManager.NewBest)
        {
            bestScoreText.DOFade(0, 0.5f);
        }

        continueMenuInstance.AnimateMenuOutForRestart(shouldRestart);
    }

    /// <summary>
    /// Kills any running best-text tween, such as the delayed fade from ShowGameplay, so the
    /// fade-in wins.
    /// </summary>
    private void ShowNewBest()
    {
        isShowingNewBest = true;
        bestScoreText.DOKill();
        bestScoreText.DOFade(1, 0.2f);
    }

    private void DestroyContinue()
    {
        Destroy(continueMenuInstance.gameObject);
    }

    /// <summary>
    /// Scans for an inactive entry, reactivates it and returns it. Only when every entry is busy
    /// does it create a new one, parented with worldPositionStays false so it takes the slot's
    /// local layout.
    /// </summary>
    private RewardingTextController GetPooledRewardingText()
    {
        for (int i = 0; i < rewardingTextList.Count; i++)
        {
            if (!rewardingTextList[i].gameObject.activeSelf)
            {
                rewardingTextList[i].gameObject.SetActive(true);
                return rewardingTextList[i];
            }
        }

        RewardingTextController temp = Instantiate(rewardingTextPrefab);
        temp.transform.SetParent(gameplayTextSlot, false);

        rewardingTextList.Add(temp);

        return temp;
    }

    /// <summary>
    /// Same pooling as GetPooledRewardingText, applied to extra-life markers.
    /// </summary>
    private CanvasGroup GetPooledExtraLife()
    {
        for (int i = 0; i < extraLifeList.Count; i++)
        {
            if (!extraLifeList[i].gameObject.activeSelf)
            {
                extraLifeList[i].gameObject.SetActive(true);
                return extraLifeList[i];
            }
        }

        CanvasGroup temp = Instantiate(extraLifePrefab);
        temp.transform.SetParent(gameplayTextSlot, false);

        extraLifeList.Add(temp);

        return temp;
    }

    /// <summary>
    /// Disables the Button component so presses stop at once, while the object stays active as it
    /// scales to zero.
    /// </summary>
    public void HidePauseButton()
    {
        pauseButton.enabled = false;

        pauseButton.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// The new-best fade runs once per session and never for a first-time user. The best line keeps
    /// the plain Best format here; ShowResultMenuWithDelay switches it to NEW BEST.
    /// </summary>
    public void OnUpdateScore()
    {
        scoreText.text = GameManager.Score.ToString();
        if (!isShowingNewBest && !firstTimeUser && GameManager.NewBest)
        {
            ShowNewBest();
        }

        bestScoreText.text = string.Format(bestDescription, GameManager.BestScore);
    }

    /// <summary>
    /// The text updates at once either way. When animated, the HUD grows to 1.5x over 0.15 s and
    /// settles back over 0.4 s.
    /// </summary>
    public void UpdateGemWithAnim(bool shouldAnim)
    {
        if (shouldAnim)
        {
            gemText.text = GameManager.Gem.ToString();
            if (gemScaleAnimTween != null)
            {
                gemScaleAnimTween.Kill();
            }
            gemScaleAnimTween = gemHUD.transform.DOScale(Vector3.one * 1.5f, 0.15f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                gemHUD.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
            });
        }
        else
        {
            gemText.text = GameManager.Gem.ToString();
        }
    }

    /// <summary>
    /// Same text update and punch as UpdateGemWithAnim, applied to the coin HUD.
    /// </summary>
    public void UpdateCoinWithAnim(bool shouldAnim)
    {
        if (shouldAnim)
        {
            coinText.text = GameManager.Coin.ToString();

            if (coinScaleAnimTween != null)
            {
                coinScaleAnimTween.Kill();
            }
            coinScaleAnimTween = coinHUD.transform.DOScale(Vector3.one * 1.5f, 0.15f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                coinHUD.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
            });
        }
        else
        {
            coinText.text = GameManager.Coin.ToString();
        }
    }

    /// <summary>
    /// The sequence waits 0.15 s, fades in over 0.25 s and waits 0.35 s, then yoyo plays it in
    /// reverse forever. That gives a pulse of about 0.75 s each way until HideTutorial kills it.
    /// </summary>
    public void ShowTutorial()
    {
        tapToPlaceBallGroup.gameObject.SetActive(true);
        tapToPlaceBallGroup.alpha = 0;
        tapToPlaceBallSequence = DOTween.Sequence().SetLoops(-1, LoopType.Yoyo).AppendInterval(0.15f)
            .Append(tapToPlaceBallGroup.DOFade(1, 0.25f)).AppendInterval(0.35f);
    }

    /// <summary>
    /// Uses fixed indices 2 and 3, so gameplayItem needs at least four entries. DOKill(true) first
    /// completes any slide still running on them.
    /// </summary>
    public void ShowCurrency()
    {
        for (int i = 2; i <= 3; i++)
        {
            gameplayItem[i].DOKill(true);
            gameplayItem[i].DOAnchorPosY(yPosShowCurrency, 0.5f).SetEase(Ease.OutBack).SetDelay(i * 0.1f);
        }
    }

    /// <summary>
    /// Jumps both currency items up 450 at once, with no tween, after completing any running slide.
    /// </summary>
    public void HideCurrency()
    {
        for (int i = 2; i <= 3; i++)
        {
            gameplayItem[i].DOKill(true);
            Vector2 pos = gameplayItem[i].anchoredPosition;
            pos.y += 450;
            gameplayItem[i].anchoredPosition = pos;
        }
    }

    /// <summary>
    /// A zero-length fade is used so the deactivation runs through OnComplete after the group is
    /// made transparent.
    /// </summary>
    public void HideTutorial()
    {
        tapToPlaceBallSequence.Kill();
        tapToPlaceBallGroup.DOFade(0, 0).OnComplete(() => { tapToPlaceBallGroup.gameObject.SetActive(false); });
    }

    /// <summary>
    /// Converts the world position to screen space, then shakes while growing to 3x over 0.35 s. It
    /// shrinks back to 1 from 0.35 s to 0.6 s, and 1.5 s later collapses to (0,0,1).
    /// </summary>
    public void ShowExclamationMark(Vector3 pos)
    {
        exclamationObject.transform.position = GameManager.instance.mainCamera.WorldToScreenPoint(pos);

        exclamationObject.transform.DOShakeRotation(0.5f, 90f, 30, 90);
        exclamationObject.transform.DOScale(Vector3.one * 3, 0.35f);
        exclamationObject.transform.DOScale(Vector3.one, 0.25f).SetDelay(0.35f).OnComplete(() =>
        {
            exclamationObject.transform.DOScale(new Vector3(0, 0, 1), 0.15f).SetEase(Ease.InBack)
                .SetDelay(1.5f);
        });
    }

    /// <summary>
    /// Timeline: after delay, it scales in over 0.5 s with an instant fade-in. It then rises 150
    /// units over 0.25 s while fading out from 0.10 s to 0.20 s into the rise. Deactivation at the
    /// end returns it to the pool.
    /// </summary>
    public void ShowExtraLife(int amount, Vector3 pos, float delay)
    {
        CanvasGroup extraLifeTemp = GetPooledExtraLife();

        extraLifeTemp.transform.position = GameManager.instance.mainCamera.WorldToScreenPoint(pos);
        extraLifeTemp.gameObject.SetActive(true);
        extraLifeTemp.transform.localScale = new Vector3(0, 0, 0);
        extraLifeTemp.transform.DOKill();

        // The text is amount with a leading plus sign, so 3 shows as +3.
        extraLifeTemp.GetComponent<ExtraLifeController>().SetText("+" + amount);

        extraLifeTemp.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnStart(() =>
            {
                extraLifeTemp.DOFade(1, 0.01f);
            })
            .SetDelay(delay).OnComplete(() =>
            {
                extraLifeTemp.GetComponent<RectTransform>().DOAnchorPosY(
                        extraLifeTemp.GetComponent<RectTransform>().anchoredPosition.y + 150f, 0.25f)
                    .SetEase(Ease.InOutQuart).OnStart(() =>
                    {
                        extraLifeTemp.DOFade(0f, 0.10f).SetDelay(0.10f).OnComplete(() =>
                            {
                                extraLifeTemp.gameObject.SetActive(false);
                            }
                        );
                    }).OnComplete(() =>
                    {
                    });
            });
    }

    /// <summary>
    /// The text starts at comboTextYPos and scales in. Extra score is added only when the scale-in
    /// finishes and only if it is positive. The text then drifts to Y -20 over 1 s while fading out
    /// over 0.5 s, and is deactivated back into the pool.
    /// </summary>
    public void ShowMessage(string message, int extraScore)
    {
        RewardingTextController rewardingText = GetPooledRewardingText();
        rewardingText.SetMessageWithExtraScore(message, extraScore);
        rewardingText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, comboTextYPos);
        rewardingText.transform.localScale = new Vector3(0, 0, 0);
        rewardingText.transform.DOKill();

        rewardingText.GetComponent<CanvasGroup>().DOFade(1, 0.01f);
        rewardingText.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.1f * showingMessageCount).SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                if (extraScore > 0)
                {
                    GameManager.ExtraScore(extraScore);
                }

                rewardingText.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -20), 1f).OnStart(() =>
                {
                    rewardingText.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() =>
                    {
                        rewardingText.gameObject.SetActive(false);
                        showingMessageCount--;
                    });
                }).OnComplete(() =>
                {
                });
            });

        // Incremented after scheduling, so the first message uses a count of 0 and starts with no
        // delay.
        showingMessageCount++;
    }

    /// <summary>
    /// Only during PlayState, it pins the life holder to the screen point 6 world units below the
    /// player.
    /// </summary>
    void Update()
    {
        if (GameManager.CurrentState == GameManager.GameState.PlayState)
        {
            lifeHolderTransform.position = GameManager.instance.mainCamera.WorldToScreenPoint(
                new Vector3(playerTransform.position.x, playerTransform.position.y - 6, playerTransform.position.z));
        }
    }

    public void ShowPauseMenu()
    {
        pauseMenuInstance.gameObject.SetActive(true);
    }

    public void OnPressPlayButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        GameManager.ReadyToPlay();
    }

    public void OnPressPauseButton()
    {
        SoundManager.PlayTapSFX();
        GameSingleton.VibrateLight();
        GameManager.PauseGame();
    }

    /// <summary>
    /// Kills the shake loop and any other tween on the holder, then eases back to the original
    /// scale over 0.2 s.
    /// </summary>
    public void StopShakeLifeHUD()
    {

        if (lifeHUDShakeTween != null)
        {
            lifeHUDShakeTween.Kill();
        }

        lifeHolderTransform.DOKill();
        lifeHolderTransform.DOScale(lifeHUDOriginalScale, 0.2f);
    }

    /// <summary>
    /// Won't stack a second loop while one plays. SetUpdate(true) makes the 0.8x pulse ignore
    /// Time.timeScale, so it keeps moving while time is stopped.
    /// </summary>
    public void ShakeLifeHUD()
    {
        if (lifeHUDShakeTween != null && lifeHUDShakeTween.IsPlaying())
        {
            return;
        }

        shotsCanvasGroup.DOKill();
        shotsCanvasGroup.DOFade(1f, 0.2f);
        
        lifeHUDShakeTween = lifeHolderTransform.DOScale(Vector3.one * 0.8f, 0.15f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
    }

    public void UpdateMaxLife()
    {
        maxLifeText.text = "/" + GameManager.MaxLife;
    }

    /// <summary>
    /// All three colour tweens are inserted at time 0, so they run together, and yoyo swings them
    /// between their current colour and redColor forever.
    /// </summary>
    public void StartBlinkingShots()
    {
        if (shotBlinkingSequence != null)
        {
            shotBlinkingSequence.Kill();
        }
        
        shotBlinkingSequence = DOTween.Sequence();
        shotBlinkingSequence.SetLoops(-1, LoopType.Yoyo).Append(shotsText.DOColor(redColor, 0.3f)).Insert(0f, 
            lifeText.DOColor(redColor, 0.3f)).Insert(0, maxLifeText.DOColor(redColor, 0.3f));
    }

    /// <summary>
    /// Killing the sequence leaves the colours mid-blink, so each text then fades back to white
    /// over 0.2 s.
    /// </summary>
    public void StopBlinkingShots()
    {
        if (shotBlinkingSequence != null)
        {
            shotBlinkingSequence.Kill();
            shotCanvasBlink.alpha = 1;
        }

        shotsText.DOColor(Color.white, 0.2f);
        lifeText.DOColor(Color.white, 0.2f);
        maxLifeText.DOColor(Color.white, 0.2f);
    }

    /// <summary>
    /// First cancels any shake and restores the holder's scale. When animated, the new life value
    /// is written at the 2.25x peak of the pop, so the change is hidden in it. The HUD is re-faded
    /// only if it is already partly visible, and it hides after 4 s unless shouldShowLifeHUD is
    /// set.
    /// </summary>
    public void UpdateLifeWithDuration(float duration, bool shouldAnimate, bool shouldPlaySFX)
    {

        if (lifeHUDShakeTween != null && lifeHUDShakeTween.IsPlaying())
        {
            lifeHUDShakeTween.Kill();
            lifeHolderTransform.DOScale(lifeHUDOriginalScale, 0.2f);
        }

        if (shouldAnimate)
        {

            shotsCanvasGroup.DOKill();
            if (shotsCanvasGroup.alpha > 0)
            {
                shotsCanvasGroup.DOFade(1f, 0.1f);
            }

            lifeText.transform.DOKill();
            lifeText.transform.DOScale(Vector3.one * 2.25f, 0.15f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                lifeText.text = GameManager.CurrentLife.ToString();
                lifeText.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    if (!shouldShowLifeHUD)
                    {
                        HideLifeCanvasGroupWithDelay(4);
                    }
                });
            });
        }
        else
        {
            lifeText.text = GameManager.CurrentLife.ToString();
        }
    }

    /// <summary>
    /// The heading reads "GAME OVER" when the player dropped and "OUT OF SHOTS" otherwise. A new
    /// best switches to the NEW BEST format and pulses at 1.3x endlessly.
    /// </summary>
    public void ShowResultMenuWithDelay(float delay)
    {
        StopShakeLifeHUD();
        pauseButton.gameObject.SetActive(false);
        HideLifeCanvasGroupWithDelay(2f);
        resultMenuInstance.gameObject.SetActive(true);
        resultMenuInstance.AnimateMenuInWithDelay(delay);
        
        if (!GameManager.IsPlayerDropped)
        {
            resultMenuInstance.SetGameOverText("OUT OF SHOTS");
        }
        else
        {
            resultMenuInstance.SetGameOverText("GAME OVER");
        }
        
        if (GameManager.NewBest)
        {
            bestScoreText.text = string.Format(newBestDescription, GameManager.BestScore);
            bestScoreText.transform.DOScale(Vector3.one * 1.3f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            bestScoreText.DOFade(1, 0.5f);
        }
    }

    /// <summary>
    /// Calls the utility's ShowMoreGame and logs a "moreGame" error message.
    /// </summary>
    public void OnGameMore()
    {
        Yodo1U3dUtils.ShowMoreGame();
        
        Debug.LogError("moreGame");
    }
}
