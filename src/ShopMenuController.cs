/*
 * Drives the in-shop menu for whichever tower floor is current, keeping the UI panels, stars,
 * lighting, camera and costume list in step with that floor's state. Awake caches scene
 * references, localized templates and the starting UI positions, and Start builds the menu for the
 * current floor. Every floor change or upgrade follows the same order: DestroyContent, reassign
 * currentShopFloor, UpdateTitleObj, UpdateCostume, UpdateMenuState, then refresh the lighting,
 * stars and upgrade button. Each frame, Update counts down the selling timer and turns world taps
 * into customer, hat or close-panel actions. Rewarded-ad buttons log an analytics event and then
 * apply the reward to the floor through success callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;

public class ShopMenuController : MonoBehaviour
{
    public GameObject areaButtonObj, areaInfoObj;
    public Text areaNameText;

    public RectTransform speechBubbleRT;
    public GameObject notCompletedObj;
    public GameObject completedObj;

    public AudioClip starSFX;

    /// <summary>
    /// Read once in Awake and reread only after the sell-hats tutorial step completes in
    /// OnPressOpenShopButton, so tutorial checks throughout the menu use this cached value.
    /// </summary>
    public Tutorial.State tutorialState { get; set; }

    public TutorialShopController tutorialShopInstance;
    public FeedbackController feedbackInstance;

    #region CostumeAttributes
    public Transform costumeContentTransform;
    public CostumeContentController costumeContentPrefab;
    public MyButton openFloorButton;
    public MyButton AdAddhatBtton;
    public GameObject incomeAdsButtonHolder;
    public MyButton collectButton;
    public GameObject doubleAdsButton, tripleAdsButton;
    public MyButton skipWaitButton;

    public MyButton downButton, upButton;

    public GameObject shopTitleObj, basementTitleObj;
    public ParticleSystem smokePuffButtonParticle;

    /// <summary>
    /// Floor whose costumes and state the menu shows. It is reassigned after every elevator move,
    /// and most refresh methods read it without a null check.
    /// </summary>
    private FloorController currentShopFloor;
    public Text floorNameText, basementFloorNameText;

    /// <summary>
    /// Set by UpdateTitleObj to either the shop or the basement title text. UpdateCostume writes
    /// the floor name into it, so UpdateTitleObj has to run first.
    /// </summary>
    private Text currentFloorNameText;

    public Text awardButtonText;
    public Text incomeText;
    public Text upgradeButtonText;

    public ScrollRect scrollRect;

    private Costume.ID costumePreference;

    /// <summary>
    /// Kept in parallel with costumeInfoList: entry i of each describes the same costume. Indices
    /// from hat shelves and focus navigation address both lists.
    /// </summary>
    private List<CostumeContentController> costumeContentList;
    private List<CostumeInfo> costumeInfoList;
    /// <summary>
    /// Sum of the stock levels of this floor's costumes, rebuilt by UpdateCostume and
    /// UpdateCostumeButton and zeroed once the shop opens. It is compared with
    /// hatsRequirementToOpenFloor.
    /// </summary>
    private int totalStockLevel;
    #endregion

    #region FloorState
    public GameObject outOfStockObj, readyToSellObj;
    public Text numberOfHatsToBeSoldText;
    /// <summary>
    /// Localized format templates with a {0} slot for a hat count, filled by string.Format in
    /// UpdateMenuState and UpdateFloorStock.
    /// </summary>
    string numberOfHatsToBeSoldString;

    public Text sellingHatsText, timeRemainingText;
    string sellingHatsString;

    public Text readyToCollectText;
    string readyToCollectString;

    /// <summary>
    /// True while the camera is zoomed on one costume. Back and elevator presses check it to return
    /// the camera first.
    /// </summary>
    private bool isCameraFocusOnItem = false;

    /// <summary>
    /// One panel per state, indexed as UpdateMenuState uses them: 0 closed or ready to open, 1
    /// selling, 2 waiting for collection, 3 basement. At least four entries are needed.
    /// </summary>
    public GameObject[] actionMenuStateList;

    public UpgradeMenuInteriorController upgradeMenuInteriorInstance;

    /// <summary>
    /// Selling countdown, loaded from the floor when the selling state is shown and decremented by
    /// Update every frame.
    /// </summary>
    public float timeRemaining;

    /// <summary>
    /// Copy of the floor's state taken by UpdateMenuState. Update drives the countdown from it.
    /// </summary>
    Shop.ShopState currentShopState;

    public GameObject starHolder, upgradeButtonHolder;
    public Image[] starImageList;

    public GameObject starUpgradeParticle;
    /// <summary>
    /// Sum of each content entry's selling price, computed just before the shop opens and passed to
    /// the floor with the stock count.
    /// </summary>
    private int totalSellingPrice;

    /// <summary>
    /// Index 0 is the colour for an unearned star and index 1 the colour for an earned star.
    /// </summary>
    public Color[] starColorList;

    
    public LightingController shopLighting;
    #endregion

    #region Costume Panel attribute
    public UpgradeCostumeController upgradeCostumePanelInstance;
    #endregion

    #region Customer Order Menu Bubble
    public CustomerOrderMenuController customerOrderMenuInstance;
    #endregion

    ShopTowerManager shopTowerInstance;
    /// <summary>
    /// Costume index shown in the upgrade panel, changed by the next and previous navigation and by
    /// ShowCostumePanelForIndex.
    /// </summary>
    int currentFocusIndex;

    bool shouldCheckTap = false;
    int tutorialIndexCount;

    public Animator upgradeButtonAnimator;

    /// <summary>
    /// Enabled during StartUpgradeSequence so that buttons can't be pressed while the floor is
    /// rebuilt and the star animates.
    /// </summary>
    public GameObject overlayToBlockButtonsObject;

    private string maxedString;
    private string upgradeString;
    private string totalStockToOpenFloorDescription;

    public AdLoadingController adLoadingInstance;

    private RectTransform rectTransform;
    /// <summary>
    /// Resting y positions captured in Awake before any tween moves the panels, so
    /// OnPressShopMenuUp can slide them back to where they started.
    /// </summary>
    private float originalDetailMenuPosY;

    private float shopMenuButtonPosY;
    private float customerOrderBubbleY;

    public RectTransform ShopContrBtnTransfrom;
    private float originalShopContrBtnTransfromPosx;

    public Image counterColor;
    public Image upgradeColor;

    public GameObject ShopMenuButton;

    public GameObject shopMenuUpButton, shopMenuDownButton, customerOrderBubble;


    void Awake()
    {
        // shopTowerInstance has to be assigned before the UpdateAreaInfoWithAnimation call below,
        // which reads it.
        shopTowerInstance = GameManager.instance.shopTowerInstance;

        tutorialState = GameManager.instance.firstTimeFlowManagerInstance.tutorialState;

        // The templates are fetched once here, so changing the language later does not update them
        // until the menu is created again.
        totalStockToOpenFloorDescription = I2.Loc.LocalizationManager.GetTranslation("Total Stock to open {floor}: {1}/{2}");
        numberOfHatsToBeSoldString = I2.Loc.LocalizationManager.GetTranslation("{0} hats");
        sellingHatsString = I2.Loc.LocalizationManager.GetTranslation("Selling {0} hats");
        readyToCollectString = I2.Loc.LocalizationManager.GetTranslation("{0} hats sold");
        maxedString = I2.Loc.LocalizationManager.GetTranslation("MAXED");
        upgradeString = I2.Loc.LocalizationManager.GetTranslation("UPGRADE");

        UpdateAreaInfoWithAnimation(false);

        rectTransform = GetComponent<RectTransform>();
        // Taken from the menu's own RectTransform, which OnPressShopMenuDown later offsets and
        // OnPressShopMenuUp restores.
        originalDetailMenuPosY = rectTransform.anchoredPosition.y;

        originalShopContrBtnTransfromPosx = ShopContrBtnTransfrom.anchoredPosition.x;

        shopMenuButtonPosY = ShopMenuButton.GetComponent<RectTransform>().anchoredPosition.y;
        customerOrderBubbleY = customerOrderBubble.GetComponent<RectTransform>().anchoredPosition.y;


        // The counter tab starts selected and the upgrade tab unselected, which matches the
        // upgrade detail panel being hidden on the next line.
        counterColor.color = c_selected;
        upgradeColor.color = c_unSelected;

        HideUpgradeDetailPanel();
    }

    void Start()
    {

        // Start runs after every Awake, so the tutorial state cached in Awake is already set. The
        // floor-dependent refreshes below follow the same order the elevator handlers use.
        tutorialShopInstance.ShowTutorialForState(tutorialState);

        currentShopFloor = GameManager.instance.shopTowerInstance.GetCurrentFloor();

        UpdateTitleObj();
        UpdateCostume();
        UpdateMenuState();

        shopLighting.gameObject.SetActive(true);
        shopLighting.ChangeLightToShopState(currentShopState, false);
        UpdateStarImage();
        upgradeMenuInteriorInstance.UpdateShopFloor(currentShopFloor);
        UpdateUpgradeButton();

        UpdateElevatorButton();

        ShowSpeechBubble();
        // The speech bubble is anchored at a different fixed position on iPhone X layouts than on
        // other screens.
        if (GameSingleton.IsiPhoneX)
        {
            speechBubbleRT.anchoredPosition = new Vector2(-158, 464);
        }
        else
        {
            speechBubbleRT.anchoredPosition = new Vector2(-146, 430);
        }

        if (tutorialState == Tutorial.State.Completed)
        {
            ShopMenuButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops running tweens before zeroing the scale; otherwise an unfinished grow tween would
    /// scale the bubble back up. Unlike the two variants below, this one also deactivates the
    /// object.
    /// </summary>
    public void HideSpeechBubble()
    {
        speechBubbleRT.DOKill();
        speechBubbleRT.GetComponent<MyButton>().DisableAnimator();
        speechBubbleRT.transform.localScale = Vector3.zero;
        speechBubbleRT.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shrinks the bubble over 0.15s but leaves it active, so ShowSpeechBubble can grow it again
    /// without reactivating it.
    /// </summary>
    public void HideSpeechBubbleWithAnimation()
    {
        speechBubbleRT.DOKill();
        speechBubbleRT.GetComponent<MyButton>().DisableAnimator();
        speechBubbleRT.DOScale(Vector3.zero, 0.15f).SetEase(Ease.InBack);
    }

    public void DisableSpeechBubble()
    {
        speechBubbleRT.DOKill();
        speechBubbleRT.GetComponent<MyButton>().DisableAnimator();
        speechBubbleRT.transform.localScale = Vector3.zero;
    }

    public void NormalSpeechBubble()
    {
        speechBubbleRT.GetComponent<MyButton>().NormalButton();
    }

    /// <summary>
    /// Swaps between the completed and not-completed markers according to the customer order
    /// manager's isCompleted flag.
    /// </summary>
    public void UpdateSpeechBubble()
    {
        if (GameManager.instance.customerOrderManagerInstance.isCompleted == true)
        {
            notCompletedObj.SetActive(false);
            completedObj.SetActive(true);
        }
        else
        {
            notCompletedObj.SetActive(true);
            completedObj.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when there is no current customer. A customer not yet seen in the shop gets the
    /// delayed glow; otherwise the bubble just grows back after 0.25s.
    /// </summary>
    public void ShowSpeechBubble()
    {
        if (GameManager.instance.customerOrderManagerInstance.customerInstance != null)
        {
            speechBubbleRT.gameObject.SetActive(true);
            speechBubbleRT.DOKill();

            if (GameManager.instance.customerOrderManagerInstance.hasBeenSeenInShop == false)
            {
                GlowSpeechBubble();
            }
            else
            {
                speechBubbleRT.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.25f);
            }

            UpdateSpeechBubble();
        }
    }

    /// <summary>
    /// The button only pulses when the floor's upgrade requirement is met and there is enough
    /// currency. Its label reads MAXED from floor level 4 upward, so a level 3 floor still shows
    /// UPGRADE.
    /// </summary>
    public void UpdateUpgradeButton()
    {
        if (upgradeMenuInteriorInstance.requirementMet)
        {
            if (upgradeMenuInteriorInstance.EnoughCurrencyToUpgrade())
            {
                upgradeButtonAnimator.SetBool("isHighlighted", true);
            }
            else
            {
                upgradeButtonAnimator.SetBool("isHighlighted", false);
            }
        }
        else
        {
            upgradeButtonAnimator.SetBool("isHighlighted", false);
        }

        if (currentShopFloor.floorLevel >= 4)
        {
            upgradeButtonText.text = maxedString;
        }
        else
        {
            upgradeButtonText.text = upgradeString;
        }
    }


    public void ShowPressBackTutorial()
    {
        tutorialShopInstance.ShowPressBackTutorial();
    }

    public void HideCostumeUpgradePanel()
    {
        upgradeCostumePanelInstance.HideUpgradeMenu();
        ShowShopCtrlBtn();

        CameraBackToShopMode();
    }

    /// <summary>
    /// Finds the list position of the given ID by scanning the whole list, so if an ID appears
    /// twice the last match is used. The floor and the matching content entry are then updated at
    /// that same position.
    /// </summary>
    public void UpgradeCostume(Costume.ID costumeID)
    {
        int i = 0;
        for (int index = 0; index < costumeInfoList.Count; index++)
        {
            if (costumeInfoList[index].costumeID == costumeID)
            {
                i = index;
            }
        }
        currentShopFloor.UpgradeCostume(i);
        costumeContentList[i].UpdateLevel();
    }

    /// <summary>
    /// Wraps forward with modulo: with 3 costumes, index 2 goes to 0. Locked costumes are skipped
    /// by calling the method again from the new index.
    /// </summary>
    public void ShowNextCostume()
    {
        currentFocusIndex = (currentFocusIndex + 1) % costumeInfoList.Count;

        if (currentShopFloor.IsCostumeUnlocked(currentFocusIndex) == true)
        {
            ShowCostumePanelForIndex(currentFocusIndex);
        }
        else
        {
            ShowNextCostume();
        }
    }

    /// <summary>
    /// Wraps backward: from index 0 it goes to Count - 1, then skips locked costumes by recursing
    /// in the same way as ShowNextCostume.
    /// </summary>
    public void ShowPreviousCostume()
    {
        currentFocusIndex--;

        if (currentFocusIndex < 0)
        {
            currentFocusIndex = costumeInfoList.Count - 1;
        }

        if (currentShopFloor.IsCostumeUnlocked(currentFocusIndex) == true)
        {
            ShowCostumePanelForIndex(currentFocusIndex);
        }
        else
        {
            ShowPreviousCostume();
        }
    }

    public void OnPressSpeechBubble()
    {
        SoundManager.PlayTapSFX();

        // While the tutorial component is enabled, a tap on the bubble only closes the tutorial
        // dialogs and does not open the order menu.
        if (tutorialShopInstance.enabled == true)
        {
            NormalSpeechBubble();
            tutorialShopInstance.CloseAllDialog();
        }
        else
        {
            ShowCustomerOrderMenu();
        }
    }
    /// <summary>
    /// The order menu and the costume upgrade panel exclude each other: this returns if the costume
    /// panel is open, and ShowCostumePanelForIndex returns if the order menu is open.
    /// </summary>
    public void ShowCustomerOrderMenu()
    {
        if (upgradeCostumePanelInstance.gameObject.activeSelf == true)
        {
            return;
        }

        CameraBackToShopMode();
        customerOrderMenuInstance.gameObject.SetActive(true);
        NormalSpeechBubble();
        customerOrderMenuInstance.ShowMenu();
    }

    /// <summary>
    /// Records the focus index, fills the panel, zooms the camera onto the item, and slides the
    /// shop menu down out of the panel's way before showing it.
    /// </summary>
    public void ShowCostumePanelForIndex(int index)
    {
        if (customerOrderMenuInstance.gameObject.activeSelf == true)
        {
            return;
        }

        currentFocusIndex = index;

        upgradeCostumePanelInstance.gameObject.SetActive(true);
        upgradeCostumePanelInstance.UpdateContentWith(costumeInfoList[index]);
        CameraToFocusOnIndex(index);

        Debug.LogError("show costumePanel");

        HideShopCtrlBtn();
        OnPressShopMenuDown();

        upgradeCostumePanelInstance.ShowUpgradeMenu();

        if (tutorialState == Tutorial.State.UpgradeHatsTutorial)
        {
            tutorialShopInstance.OnShowingCostumePanel();
        }
    }

    /// <summary>
    /// Invoke calls GlowButton by name after the delay, and that method always glows the first
    /// content entry.
    /// </summary>
    public void GlowButtonWithDelay(float delay)
    {
        Invoke("GlowButton", delay);
    }

    void GlowButton()
    {
        costumeContentList[0].GlowButton();
    }

    /// <summary>
    /// Uses currentFocusIndex, which is the last index passed to ShowCostumePanelForIndex or
    /// reached by navigation.
    /// </summary>
    public void AnimateCurrentlyFocussedHat()
    {
        currentShopFloor.AnimateHatIndex(currentFocusIndex);
    }


    /// <summary>
    /// Stars below the floor level are lit and get a shadow, and the rest are dimmed. For example,
    /// floorLevel 2 lights indices 0 and 1.
    /// </summary>
    void UpdateStarImage()
    {
        for (int i = 0; i < starImageList.Length; i++)
        {
            if (i < currentShopFloor.floorLevel)
            {
                starImageList[i].color = starColorList[1];
                starImageList[i].GetComponent<Shadow>().enabled = true;
            }
            else
            {
                starImageList[i].color = starColorList[0];
                starImageList[i].GetComponent<Shadow>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Copies the floor's state, activates the one matching panel and fills its texts. Star and
    /// upgrade holders are re-enabled first because only the basement case hides them again; the
    /// default case leaves the panels as they were.
    /// </summary>
    public void UpdateMenuState()
    {
        if (currentShopFloor == null)
        {
            return;
        }
        starHolder.SetActive(true);
        upgradeButtonHolder.SetActive(true);

        currentShopState = currentShopFloor.currentShopState;

        GameManager.instance.shopTowerInstance.UpdateExteriorAnimation();

        switch (currentShopState)
        {
            case Shop.ShopState.ShopClosed:

                actionMenuStateList[0].SetActive(true);
                actionMenuStateList[1].SetActive(false);
                actionMenuStateList[2].SetActive(false);
                actionMenuStateList[3].SetActive(false);
                UpdateFloorStock();

                break;

            case Shop.ShopState.ShopIsReadyToOpen:

                actionMenuStateList[0].SetActive(true);
                actionMenuStateList[1].SetActive(false);
                actionMenuStateList[2].SetActive(false);
                actionMenuStateList[3].SetActive(false);
                UpdateFloorStock();

                break;

            case Shop.ShopState.ShopIsOpenAndSelling:

                actionMenuStateList[0].SetActive(false);
                actionMenuStateList[1].SetActive(true);
                actionMenuStateList[2].SetActive(false);
                actionMenuStateList[3].SetActive(false);

                // Every costume of this floor has its hat sale completed in CostumeManager each
                // time the selling state is shown.
                for (int index = 0; index < costumeInfoList.Count; index++)
                {
                    CostumeManager.CompleteHatSaleForCostumeID(costumeInfoList[index].costumeID);
                }

                timeRemaining = currentShopFloor.GetShopTimeRemaining();
                // An income doubler above 1 is shown as an "x2" suffix after the base award, not
                // folded into the number.
                if (currentShopFloor.GetIncomeDoubler() > 1)
                {
                    incomeText.text = string.Format("{0}x2", currentShopFloor.GetAwardAmount());
                }
                else
                {
                    incomeText.text = currentShopFloor.GetAwardAmount().ToString();
                }
                sellingHatsText.text = string.Format(sellingHatsString, currentShopFloor.GetTotalHatsSold());

                break;

            case Shop.ShopState.ShopIsWaitingForCollection:

                actionMenuStateList[0].SetActive(false);
                actionMenuStateList[1].SetActive(false);
                actionMenuStateList[2].SetActive(true);
                actionMenuStateList[3].SetActive(false);


                readyToCollectText.text = string.Format(readyToCollectString, currentShopFloor.GetTotalHatsSold());
                UpdateCollectButtons();

                UpdateCostumeButtonState();

                break;

            case Shop.ShopState.BasementFloor:

                actionMenuStateList[0].SetActive(false);
                actionMenuStateList[1].SetActive(false);
                actionMenuStateList[2].SetActive(false);
                actionMenuStateList[3].SetActive(true);

                starHolder.SetActive(false);
                upgradeButtonHolder.SetActive(false);
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// The shown figure is award × income doubler, with the ad multiplier as a suffix: an award of
    /// 150, doubler 2 and multiplier 2 shows "300x2", and OnPressCollectButton then pays 600.
    /// Multiplier 1 offers the double ad and 2 offers the triple ad. Any other value hides the ad
    /// buttons and highlights collect.
    /// </summary>
    void UpdateCollectButtons()
    {
        incomeAdsButtonHolder.SetActive(true);
        if (currentShopFloor.GetAwardMultiplier() == 1)
        {
            collectButton.NormalButton();
            doubleAdsButton.SetActive(true);
            tripleAdsButton.SetActive(false);
            awardButtonText.text =
                (currentShopFloor.GetAwardAmount() * currentShopFloor.GetIncomeDoubler()).ToString();
        }
        else if (currentShopFloor.GetAwardMultiplier() == 2)
        {
            doubleAdsButton.SetActive(false);
            tripleAdsButton.SetActive(true);
            collectButton.NormalButton();
            awardButtonText.text =
                (currentShopFloor.GetAwardAmount() * currentShopFloor.GetIncomeDoubler()).ToString() + "x2";
        }
        else
        {
            incomeAdsButtonHolder.SetActive(false);
            tripleAdsButton.SetActive(false);
            awardButtonText.text =
                (currentShopFloor.GetAwardAmount() * currentShopFloor.GetIncomeDoubler()).ToString() + "x3";
            collectButton.HightlightButton();
        }
    }

    /// <summary>
    /// Shows the area button and info when the tower is fully upgraded or the map manager allows a
    /// switch. With shouldAnim they pop in from zero scale over 0.5s; otherwise they are set
    /// straight to full size.
    /// </summary>
    void UpdateAreaInfoWithAnimation(bool shouldAnim)
    {
        if (shopTowerInstance.IsTowerFullyUpgraded() == true ||
            GameManager.instance.mapManagerInstance.AbleToSwitchMap() == true)
        {
            areaButtonObj.SetActive(true);
            areaInfoObj.SetActive(true);

            areaNameText.text = I2.Loc.LocalizationManager.GetTranslation(GameManager.instance.mapManagerInstance.themeName.ToString());

            if (shouldAnim == true)
            {
                areaButtonObj.transform.localScale = Vector3.zero;
                areaButtonObj.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

                areaInfoObj.transform.localScale = Vector3.zero;
                areaInfoObj.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                areaButtonObj.transform.localScale = Vector3.one;
                areaInfoObj.transform.localScale = Vector3.one;
            }
        }
        else
        {
            areaButtonObj.SetActive(false);
            areaInfoObj.SetActive(false);
        }
    }

    /// <summary>
    /// Appends one new content entry per costume and replaces the list reference, but it does not
    /// remove old entries, so every caller after Start runs DestroyContent first. Stock levels come
    /// from CostumeManager's info for each ID, not from the floor's list.
    /// </summary>
    void UpdateCostume()
    {
        costumeInfoList = currentShopFloor.GetCostumeList();

        currentFloorNameText.text = currentShopFloor.floorName;

        costumeContentList = new List<CostumeContentController>();

        costumePreference = CostumeManager.GetMainCostumeID();

        totalStockLevel = 0;
        for (int index = 0; index < costumeInfoList.Count; index++)
        {
            CostumeContentController currentContent;
            currentContent = Instantiate(costumeContentPrefab, costumeContentTransform);

            CostumeInfo currentCostumeInfo =
                CostumeManager.GetCostumeInfo(costumeInfoList[index].costumeID);

            int currentStockLevel = currentCostumeInfo.stockLevel;

            // The second argument flags the entry whose costume is CostumeManager's main costume.
            currentContent.UpdateContentWithCostumeInfo(currentCostumeInfo,currentCostumeInfo.costumeID == costumePreference);
            currentContent.shopMenuInstance = this;
            currentContent.index = index;

            // During the upgrade-hats tutorial every unlocked costume entry glows to draw the
            // first tap.
            if (tutorialState == Tutorial.State.UpgradeHatsTutorial)
            {
                if (currentContent.isUnlocked == true)
                {
                    currentContent.GlowButton();
                }
            }

            costumeContentList.Add(currentContent);
            totalStockLevel += currentStockLevel;
        }
    }

    /// <summary>
    /// Must run before ResetAllStockToNil; once the stock is zeroed the total would no longer match
    /// what is being sold.
    /// </summary>
    void UpdateTotalSellingPrice()
    {
        totalSellingPrice = 0;
        for (int index = 0; index < costumeContentList.Count; index++)
        {
            totalSellingPrice += costumeContentList[index].GetTotalSellingPrice();
        }
    }
    
    /// <summary>
    /// Sets the restart flag before switching the map, so the restarted game comes back in shop
    /// mode on the new map.
    /// </summary>
    public void OnPressMapButton()
    {
        GameSingleton.ShouldRestartTheGameInShopMode = true;
        GameManager.instance.mapManagerInstance.ChangeMap();
        GameManager.instance.canvasMenuInstance.TransitionOutAndRestart();
    }

    /// <summary>
    /// Re-shows the side controls, then disables up on the top floor and down on the bottom floor.
    /// </summary>
    public void UpdateElevatorButton()
    {
        ShowShopCtrlBtn();
        if (shopTowerInstance.IsCurrentFloorTop() == true)
        {
            upButton.DisableButton();
            downButton.NormalButton();
        }
        else if (shopTowerInstance.IsCurrentFloorBottom() == true)
        {
            downButton.DisableButton();
            upButton.NormalButton();
        }
        else
        {
            upButton.NormalButton();
            downButton.NormalButton();
        }

        Debug.LogError("updown" + shopTowerInstance.IsCurrentFloorBottom());
    }
    /// <summary>
    /// A floor carrying a ShopFloorController shows the shop title; any other floor is treated as
    /// the basement.
    /// </summary>
    void UpdateTitleObj()
    {
        if (currentShopFloor.GetComponent<ShopFloorController>() != null)
        {
            shopTitleObj.SetActive(true);
            currentFloorNameText = floorNameText;
            basementTitleObj.SetActive(false);
        }
        else
        {
            shopTitleObj.SetActive(false);
            basementTitleObj.SetActive(true);
            currentFloorNameText = basementFloorNameText;
        }
    }

    /// <summary>
    /// The camera is returned from a focused item before the tower moves, so the zoom does not stay
    /// aimed at a costume on the old floor.
    /// </summary>
    public void OnPressUpButton()
    {
        if (isCameraFocusOnItem == true)
        {
            CameraBackToShopMode();
        }

        GameManager.instance.shopTowerInstance.MoveUp();
        DestroyContent();
        currentShopFloor = GameManager.instance.shopTowerInstance.GetCurrentFloor();

        UpdateTitleObj();
        UpdateCostume();
        UpdateMenuState();

        shopLighting.ChangeLightToShopState(currentShopState);
        UpdateStarImage();
        UpdateElevatorButton();

        upgradeMenuInteriorInstance.UpdateShopFloor(currentShopFloor);
        UpdateUpgradeButton();
    }

    /// <summary>
    /// Unity's Destroy removes the objects at the end of the frame and the list still holds the
    /// references; the following UpdateCostume call replaces the list.
    /// </summary>
    void DestroyContent()
    {
        for (int index = 0; index < costumeContentList.Count; index++)
        {
            Destroy(costumeContentList[index].gameObject);
        }
    }

    public void OnPressDownButton()
    {
        if (isCameraFocusOnItem == true)
        {
            CameraBackToShopMode();
        }

        GameManager.instance.shopTowerInstance.MoveDown();
        DestroyContent();

        currentShopFloor = GameManager.instance.shopTowerInstance.GetCurrentFloor();

        UpdateTitleObj();
        UpdateCostume();
        UpdateMenuState();

        shopLighting.ChangeLightToShopState(currentShopState);
        UpdateStarImage();
        UpdateElevatorButton();

        upgradeMenuInteriorInstance.UpdateShopFloor(currentShopFloor);
        UpdateUpgradeButton();
    }

    /// <summary>
    /// Zeroes the stock on every content entry and the cached totals once the selling process has
    /// taken them.
    /// </summary>
    public void ResetAllStockToNil()
    {
        for (int index = 0; index < costumeContentList.Count; index++)
        {
            costumeContentList[index].ResetStockLevel();
        }
        totalStockLevel = 0;
        totalSellingPrice = 0;
    }

    /// <summary>
    /// Hides the bubble immediately and flags focus mode before the floor moves its camera onto the
    /// item.
    /// </summary>
    void CameraToFocusOnIndex(int index)
    {
        HideSpeechBubble();

        isCameraFocusOnItem = true;
        currentShopFloor.FocusOnItem(index);

        // This maps the item index to a normalized scroll position where index 0 is the top (1)
        // and the last index is the bottom (0). For example, with 5 items, index 1 gives 1 - 1/4 =
        // 0.75. A single item is the top, as the divisor would be zero.
        float value = costumeContentList.Count > 1 ? 1 - ((float)index / (costumeContentList.Count - 1)) : 1;
        scrollRect.DOVerticalNormalizedPos(value, 0.2f, false);
    }

    /// <summary>
    /// The bubble is brought back after 0.25s, the same length as the camera move, but only on
    /// floors up to Floor4 in the enum order.
    /// </summary>
    public void CameraBackToShopMode()
    {
        if (currentShopFloor.shopFloor <= Shop.ShopFloor.Floor4)
        {
            Invoke("ShowSpeechBubble", 0.25f);
        }

        GameManager.instance.cameraInstance.CameraInInteriorShopModeWithDuration(0.25f);
        isCameraFocusOnItem = false;
    }

    /// <summary>
    /// Lets each content entry refresh its image button, as when the shop enters the collection
    /// state.
    /// </summary>
    public void UpdateCostumeButtonState()
    {
        for (int index = 0; index < costumeContentList.Count; index++)
        {
            costumeContentList[index].UpdateImageButton();
        }
    }

    /// <summary>
    /// The null check covers calls that arrive before Start has first built the list.
    /// </summary>
    public void UpdateMenuStockLevel()
    {
        if (costumeContentList != null)
        {
            for (int index = 0; index < costumeContentList.Count; index++)
            {
                costumeContentList[index].UpdateStockLevel();
            }
        }
        
    }

    /// <summary>
    /// Refreshes the existing entries in place without instantiating new ones and recomputes
    /// totalStockLevel. It assumes the content list and costumeInfoList still match in length and
    /// order.
    /// </summary>
    public void UpdateCostumeButton()
    {
        costumePreference = CostumeManager.GetMainCostumeID();

        totalStockLevel = 0;
        for (int index = 0; index < costumeContentList.Count; index++)
        {
            int currentStockLevel = CostumeManager.GetStockLevelForCostumeID(costumeInfoList[index].costumeID);
            CostumeInfo currentCostumeInfo = CostumeManager.GetCostumeInfo(costumeInfoList[index].costumeID);

            costumeContentList[index].UpdateContentWithCostumeInfo(currentCostumeInfo, costumeInfoList[index].costumeID == costumePreference);

            totalStockLevel += currentStockLevel;
        }
    }

    /// <summary>
    /// Each ad flow logs a custom analytics event with the floor enum name and star level before
    /// asking Yodo1SdkManager for a rewarded video. The reward is only applied in the success
    /// callback.
    /// </summary>
    void ShowAdsToDouble()
    {
        string eventName = "WatchAdsToDoubleIncome";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Floor", currentShopFloor.shopFloor.ToString());
        parameters.Add("FloorLevel", currentShopFloor.floorLevel);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

        Yodo1SdkManager.ShowRewardedVideoWithCallBack(SuccessDoubleIncome, AdsIncomplete);
    }


    /// <summary>
    /// If an ad is ready it plays at once. Otherwise a fetch is requested and the loading screen is
    /// given the same show method to retry, plus ShowAdsNotReady as the fallback.
    /// </summary>
    public void OnPressWatchAdsToDoubleAds()
    {
        SoundManager.PlayTapSFX();

        if (Yodo1SdkManager.IsAdReady() == true)
        {
            ShowAdsToDouble();
        }
        else
        {
            Yodo1SdkManager.FetchIncentivizeAds();
            adLoadingInstance.gameObject.SetActive(true);
            adLoadingInstance.ActivateLoadingScreen(ShowAdsToDouble, ShowAdsNotReady);
        }
    }

    void ShowAdsNotReady()
    {
        feedbackInstance.AnimateFeedbackText(I2.Loc.LocalizationManager.GetTranslation("Ads not ready. Please try again."));
    }

    /// <summary>
    /// The empty body means an unfinished ad leaves the award and timer untouched.
    /// </summary>
    void AdsIncomplete()
    {
        
    }

    void ShowAdsToTriple()
    {
        string eventName = "WatchAdsToTripleIncome";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Floor", currentShopFloor.shopFloor.ToString());
        parameters.Add("FloorLevel", currentShopFloor.floorLevel);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

        Yodo1SdkManager.ShowRewardedVideoWithCallBack(SuccessTripleIncome, AdsIncomplete);  
    }

    public void OnPressWatchAdsToTripleAds()
    {
        SoundManager.PlayTapSFX();

        if (Yodo1SdkManager.IsAdReady() == true)
        {
            ShowAdsToTriple();
        }
        else
        {
            Yodo1SdkManager.FetchIncentivizeAds();
            adLoadingInstance.gameObject.SetActive(true);
            adLoadingInstance.ActivateLoadingScreen(ShowAdsToTriple, ShowAdsNotReady);
        }
    }

    void ShowAdsToSkipWait()
    {
        string eventName = "SkipShopWait";

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Floor", currentShopFloor.shopFloor.ToString());
        parameters.Add("FloorLevel", currentShopFloor.floorLevel);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);

        Yodo1SdkManager.ShowRewardedVideoWithCallBack(SuccessSkipWait, AdsIncomplete);
    }

    public void OnPressWatchAdsToSkipWait()
    {
        SoundManager.PlayTapSFX();

        if (Yodo1SdkManager.IsAdReady() == true)
        {
            ShowAdsToSkipWait();
        }
        else
        {
            Yodo1SdkManager.FetchIncentivizeAds();
            adLoadingInstance.gameObject.SetActive(true);
            adLoadingInstance.ActivateLoadingScreen(ShowAdsToSkipWait, ShowAdsNotReady);
        }
    }

    public void GlowSpeechBubble()
    {
        speechBubbleRT.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(() =>
        {
            speechBubbleRT.GetComponent<MyButton>().HightlightButton();
        });
    }

    /// <summary>
    /// After multiplying the award, the collect buttons are redrawn so the next ad offer and the
    /// suffix follow the floor's new multiplier.
    /// </summary>
    void SuccessDoubleIncome()
    {
        currentShopFloor.MultiplyAward(2);
        UpdateCollectButtons();
    }
    void SuccessTripleIncome()
    {
        currentShopFloor.MultiplyAward(3);
        UpdateCollectButtons();
    }
    /// <summary>
    /// Speeds the floor up by the truncated remaining time plus 100: 42.7 remaining becomes 142.
    /// The state is then reread so the collection panel can appear.
    /// </summary>
    void SuccessSkipWait()
    {
        currentShopFloor.SpeedUpSellingTimeBy((int) timeRemaining + 100);
        UpdateMenuState();
        shopLighting.ChangeLightToShopState(currentShopState, true);
    }

    /// <summary>
    /// Counterpart of the tutorial branch in UpdateFloorStock, which leaves the open button at zero
    /// scale with its animator off. This grows it back and re-enables the animator once the tween
    /// ends.
    /// </summary>
    public void ShowOpenShopButtonWithInitialDelay(float delay)
    {
        openFloorButton.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).OnComplete(()=>
        {
            openFloorButton.EnableAnimator();
            openFloorButton.HightlightButton();

            AdAddhatBtton.gameObject.SetActive(false);
            openFloorButton.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// With enough stock the open button is offered. Otherwise the out-of-stock panel shows, and
    /// the add-hats ad button replaces a disabled open button only if at least one costume is
    /// unlocked and an ad is ready.
    /// </summary>
    void UpdateFloorStock()
    {
        if (totalStockLevel >= currentShopFloor.hatsRequirementToOpenFloor)
        {
            if (tutorialState == Tutorial.State.SellHatsTutorial)
            {
                openFloorButton.DisableAnimator();
                openFloorButton.transform.localScale = Vector3.zero;
                AdAddhatBtton.gameObject.SetActive(false);
                openFloorButton.gameObject.SetActive(true);
                openFloorButton.HightlightButton();
            }
            else
            {
                openFloorButton.HightlightButton();

                AdAddhatBtton.gameObject.SetActive(false);
                openFloorButton.gameObject.SetActive(true);
            }


            outOfStockObj.SetActive(false);
            readyToSellObj.SetActive(true);
            numberOfHatsToBeSoldText.text = string.Format(numberOfHatsToBeSoldString, totalStockLevel);
        }
        else
        {
            outOfStockObj.SetActive(true);
            readyToSellObj.SetActive(false);

            // Counts the unlocked costumes; with none, there is nothing an add-hats ad could
            // stock.
            List<CostumeInfo> addHatCostumeInfoList = currentShopFloor.GetCostumeList();
            int unlocked = 0;
            for (int index = 0; index < addHatCostumeInfoList.Count; index++)
            {
                bool isCostumeUnlocked = CostumeManager.IsCostumeUnlocked(addHatCostumeInfoList[index].costumeID);

                if (isCostumeUnlocked == true)
                {
                    unlocked++;
                }
            }

            if (unlocked <= 0)
            {
                AdAddhatBtton.gameObject.SetActive(false);
                openFloorButton.gameObject.SetActive(true);
                openFloorButton.DisableButton();
                return;
            }

            if (Yodo1SdkManager.IsAdReady() == true)
            {
                AdAddhatBtton.gameObject.SetActive(true);
                openFloorButton.gameObject.SetActive(false);
            }
            else
            {
                AdAddhatBtton.gameObject.SetActive(false);
                openFloorButton.gameObject.SetActive(true);
                openFloorButton.DisableButton();
            }
        }
    }

    public void OnPressBackButton()
    {
        SoundManager.PlayCancelSFX();

        GameSingleton.VibrateLight();

        HideSpeechBubbleWithAnimation();

        // Backing out of a focused item only closes its panel and returns the camera. Leaving the
        // shop restarts the scene during tutorials, after a new floor, or when flagged, and
        // otherwise does a plain transition.
        if (isCameraFocusOnItem == true)
        {
            HideCostumeUpgradePanel();
            return;
        }
        else if (tutorialState == Tutorial.State.SellHatsTutorial ||
            tutorialState == Tutorial.State.UpgradeHatsTutorial ||
            GameSingleton.ShouldRestartFromShopMode == true ||
            GameSingleton.JustAddedANewFloor == true)
        {
            GameSingleton.ShouldRestartFromShopMode = false;
            GameManager.instance.canvasMenuInstance.TransitionOutAndRestart();
        }
        else
        {
            GameManager.instance.canvasMenuInstance.TransitionOut();
        }

        // Reached only when not focused on an item. The menu slides back up and the controls and
        // shop button are hidden while the scene transitions out.
        OnPressShopMenuUp();

        HideShopCtrlBtn();
        HideUpgradeDetailPanel();
        ShopMenuButton.gameObject.SetActive(false);
    }

    public void HideUpgradeDetailPanel()
    {
        upgradeMenuInteriorInstance.gameObject.SetActive(false);
    }

    /// <summary>
    /// A benefit that adds a new floor upgrades the tower and floor at once. Any other benefit goes
    /// through the animated coroutine, whose StartCoroutine call only runs up to its first wait, so
    /// the analytics below read floorLevel before that upgrade is applied.
    /// </summary>
    public void UpgradeFloor()
    {
        if (currentShopFloor.GetNextUpgradeBenefitType() == Benefit.Type.AddNewFloor)
        {
            GameManager.UpgradeTower();
            currentShopFloor.UpgradeFloorWithItems();
            upgradeMenuInteriorInstance.HideUpgradeMenuWithDelay(0.5f);
            UpdateStarImage();
        }
        else
        {
            StartCoroutine("StartUpgradeSequence");
        }

        string eventName = "ShopProgress";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ShopTowerLevel",shopTowerInstance.currentTowerLevel);
        parameters.Add("FloorStar", currentShopFloor.floorLevel);
        parameters.Add("FloorName", currentShopFloor.GetComponent<ShopFloorController>().floorSavedFileName);

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
    }

    /// <summary>
    /// Pops the star to 3× scale in 0.1s and recolours it. After a 0.5s delay it shrinks back, then
    /// plays the sound, enables the shadow, spawns the particle and re-checks the area info with
    /// animation.
    /// </summary>
    void ShowStarIndex(int index)
    {
        starImageList[index].transform.DOScale(Vector3.one * 3, 0.1f).OnComplete(() =>
        {            
            starImageList[index].DOColor(starColorList[1], 0.2f);
            starImageList[index].transform.DOScale(Vector3.one, 0.1f).SetDelay(0.5f).OnComplete(() =>
            {           
                SoundManager.PlaySFXInArray(starSFX, transform.position);
                starImageList[index].GetComponent<Shadow>().enabled = true;
                Instantiate(starUpgradeParticle, starImageList[index].transform);
                UpdateAreaInfoWithAnimation(true);
            }); 
        });
    }

    /// <summary>
    /// The level is read before upgrading because stars are zero-based: a floor going from level 2
    /// to 3 animates star index 2, the third star. The overlay blocks input for the two 0.5s waits
    /// while the content is rebuilt.
    /// </summary>
    IEnumerator StartUpgradeSequence()
    {
        int currentLevel = currentShopFloor.floorLevel;

        HideUpgradeDetailPanel();

        overlayToBlockButtonsObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        currentShopFloor.UpgradeFloorWithItems(true);

        upgradeMenuInteriorInstance.UpdateShopFloor(currentShopFloor);
        UpdateUpgradeButton();

        DestroyContent();

        UpdateCostume();

        yield return new WaitForSeconds(0.5f);
        ShowStarIndex(currentLevel);
        overlayToBlockButtonsObject.SetActive(false);
    }

    /// <summary>
    /// Opening the upgrade panel swaps the tab colours so the upgrade tab shows as selected.
    /// </summary>
    public void OnPressUpgradeButton()
    {
        SoundManager.PlayTapSFX();

        upgradeMenuInteriorInstance.gameObject.SetActive(true);
        upgradeMenuInteriorInstance.ShowUpgradeMenu();
        upgradeMenuInteriorInstance.UpdateShopFloor(currentShopFloor);

        counterColor.color = c_unSelected;
        upgradeColor.color = c_selected;
    }

    public void OnPressHideUpgradeButton()
    {
        SoundManager.PlayTapSFX();

        HideUpgradeDetailPanel();

        counterColor.color = c_selected;
        upgradeColor.color = c_unSelected;
    }
    /// <summary>
    /// The paid amount includes the ad multiplier as well, unlike the label, so award 150,
    /// multiplier 3 and doubler 1 pays 450. The award is collected before UpdateMenuState reads the
    /// new state.
    /// </summary>
    public void OnPressCollectButton()
    {
        SoundManager.PlayTapSFX();

        int amount = currentShopFloor.GetAwardAmount() * currentShopFloor.GetAwardMultiplier()
            * currentShopFloor.GetIncomeDoubler();

        GameManager.instance.canvasMenuInstance.AnimateCoinBurstAmountWithScaleDown(amount, true);

        currentShopFloor.CollectAward();
        UpdateMenuState();
    }

    public void OnPressOpenShopButton()
    {
        SoundManager.PlayTapSFX();

        // The same stock requirement as UpdateFloorStock is checked again, so a press on an
        // enabled-looking button without enough stock does nothing.
        if (totalStockLevel >= currentShopFloor.hatsRequirementToOpenFloor)
        {
            UpdateTotalSellingPrice();
            currentShopFloor.StartSellingProcessFor(totalStockLevel, totalSellingPrice);

            // Completing the sell-hats tutorial advances the flow manager, and the new state is
            // reread here so later checks in this menu see it.
            if (tutorialState == Tutorial.State.SellHatsTutorial)
            {
                GameManager.instance.firstTimeFlowManagerInstance.CompletedSellingHatsTutorial();
                tutorialState = GameManager.instance.firstTimeFlowManagerInstance.tutorialState;
                tutorialShopInstance.PressedOpenShopButton();

                tutorialShopInstance.ShowTutorialForState(tutorialState);
            }

            ResetAllStockToNil();

            UpdateMenuState();
            shopLighting.ChangeLightToShopState(currentShopState, true);

            upgradeMenuInteriorInstance.UpdateShopFloor(currentShopFloor);
            UpdateUpgradeButton();
        }

    }

    /// <summary>
    /// Plays the rewarded video directly, without the readiness check and loading screen used by
    /// the income ads; FailToContinue does nothing.
    /// </summary>
    public void OnPressAdAddhat()
    {
        Yodo1SdkManager.ShowRewardedVideoWithCallBack(SuccessShownAds, FailToContinue);
    }

    void FailToContinue()
    {
    }

    void SuccessShownAds()
    {
        // This local list shadows the field of the same name, but both come from the current
        // floor's costume list.
        List<CostumeInfo> costumeInfoList = currentShopFloor.GetCostumeList();
        int unlocked = 0;
        for (int index = 0; index < costumeInfoList.Count; index++)
        {
            bool isCostumeUnlocked = CostumeManager.IsCostumeUnlocked(costumeInfoList[index].costumeID);

            if (isCostumeUnlocked == true)
            {
                unlocked++;
            }
        }

        if (unlocked <= 0)
        {
            return;
        }

        // `Random.Range` with int arguments excludes the maximum, so the result is 0..unlocked-1:
        // which unlocked costume, and each locked one before it moves the index one further on.
        int random = Random.Range(0, unlocked);
        // Worked case: costumes [locked, unlocked, unlocked] with random 1. Index 0 is locked, so
        // random becomes 2 and the loop bound grows; indices 1 and 2 are unlocked, and the loop
        // stops with index 2, the second unlocked costume.
        for (int index = 0; index <= random; index++)
        {
            if (!CostumeManager.IsCostumeUnlocked(costumeInfoList[index].costumeID))
            {
                random++;
            }
        }
        // The costume ID cast to int is used as the position in CostumeManager's own list, so the
        // 20 extra stock lands on the entry at that position, and that entry is saved.
        int id = (int)costumeInfoList[random].costumeID;
        CostumeManager.instance.costumeInfoList[id].stockLevel += 20;
        CostumeManager.instance.costumeInfoList[id].SaveProgress();
        Debug.LogError("id unlocked "+ costumeInfoList[random].costumeID);

        // The content is rebuilt so the new stock reaches totalStockLevel before the floor updates
        // its states and the menu reads them.
        DestroyContent();
        UpdateCostume();

        currentShopState = Shop.ShopState.ShopIsWaitingForCollection;
        currentShopFloor.UpdateShopStates();

        UpdateMenuState();
    }

    #region Shop Menu UI
    /// <summary>
    /// Tweens the menu, upgrade panel, order bubble and shop button back to the positions recorded
    /// in Awake and returns the tower to the origin, then swaps which toggle button is visible.
    /// </summary>
    public void OnPressShopMenuUp()
    {
        Debug.Log("OnPressShopMenuUp");
        GetComponent<RectTransform>().DOAnchorPosY(originalDetailMenuPosY, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
        upgradeMenuInteriorInstance.GetComponent<RectTransform>().DOAnchorPosY(originalDetailMenuPosY, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
        GameManager.instance.mapManagerInstance.currentShopTowerManager.GetComponent<Transform>().DOMove(new Vector3(0, 0, 0), 0.2f);
        customerOrderBubble.GetComponent<RectTransform>().DOAnchorPosY(customerOrderBubbleY, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
        ShopMenuButton.GetComponent<RectTransform>().DOAnchorPosY(shopMenuButtonPosY, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
        shopMenuDownButton.SetActive(true);
        shopMenuUpButton.SetActive(false);
    }

    public void OnPressShopMenuDown()
    {
        Debug.Log("OnPressShopMenuDown");
        Vector2 currentPos = rectTransform.anchoredPosition;

        // Below the recorded resting y the menu counts as already down, so repeated presses don't
        // keep adding 550 to the offset.
        if (currentPos.y < originalDetailMenuPosY)
        {
            
            return;
        }

        rectTransform.DOAnchorPosY(currentPos.y - 550, 0.2f).SetDelay(0.15f).SetEase(Ease.InBack);
        upgradeMenuInteriorInstance.GetComponent<RectTransform>().DOAnchorPosY(currentPos.y - 550, 0.2f).SetDelay(0.15f).SetEase(Ease.InBack);
        // The order bubble goes to a fixed y of 224 and the tower to a fixed world position,
        // instead of offsets from their current places.
        customerOrderBubble.GetComponent<RectTransform>().DOAnchorPosY(224, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
        GameManager.instance.mapManagerInstance.currentShopTowerManager.GetComponent<Transform>().DOMove(new Vector3(0, 2, 7.6f), 0.2f).SetDelay(0.2f);
        ShopMenuButton.GetComponent<RectTransform>().DOAnchorPosY(shopMenuButtonPosY - 560, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
        shopMenuDownButton.SetActive(false);
        shopMenuUpButton.SetActive(true);
    }

    /// <summary>
    /// Reactivates the control strip and slides it back to its recorded x. The shop menu button
    /// returns only after the tutorial is completed.
    /// </summary>
    public void ShowShopCtrlBtn()
    {
        ShopContrBtnTransfrom.gameObject.SetActive(true);
        ShopContrBtnTransfrom.DOAnchorPosX(originalShopContrBtnTransfromPosx, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
        if (tutorialState == Tutorial.State.Completed)
        {
            ShopMenuButton.SetActive(true);
        }
    }

    /// <summary>
    /// The strip is deactivated before its slide-out tween starts, so it disappears at once instead
    /// of visibly sliding away.
    /// </summary>
    public void HideShopCtrlBtn()
    {
        ShopContrBtnTransfrom.gameObject.SetActive(false);
        ShopContrBtnTransfrom.DOAnchorPosX(originalShopContrBtnTransfromPosx - 550, 0.2f).SetDelay(0.15f).SetEase(Ease.InBack);
        ShopMenuButton.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Bit masks that restrict the world raycasts in Update to physics layer 17 and layer 21
    /// respectively.
    /// </summary>
    int hatLayerMask = 1 << 17;
    int customerLayerMask = 1 << 21;

    /// <summary>
    /// Tab colours written in Awake and by the upgrade tab handlers; field initializers run before
    /// Awake, so they are ready there.
    /// </summary>
    Color c_selected = new Color(95f / 255f, 174f / 255f, 244f / 255f);
    Color c_unSelected = new Color(70f / 255f, 127f / 255f, 175f / 255f);

    void Update()
    {
        // Once the local countdown reaches zero, the cached state moves to waiting for collection,
        // the floor rechecks its own states, and the menu is redrawn from the floor.
        if (currentShopState == Shop.ShopState.ShopIsOpenAndSelling)
        {
            timeRemaining -= Time.deltaTime;
            timeRemainingText.text = GameSingleton.ConvertFloatToTime(timeRemaining);

            if (timeRemaining <= 0)
            {
                currentShopState = Shop.ShopState.ShopIsWaitingForCollection;
                currentShopFloor.UpdateShopStates();

                UpdateMenuState();
            }
        }

        // If the first touch is over any UI element, the frame returns here so a tap on a button
        // is not also handled as a tap on the world behind it.
        if (Input.touchCount > 0)
        {
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position =  Input.GetTouch(0).position;

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, results);

            if (results.Count > 0)
            {
                return;
            }
        }

        // Customers are tested first, so a customer in front of a shelf wins. Hits bounce to 1.2×
        // and back over 0.2s each way, and rays reach 100 units.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100, customerLayerMask))
            {
                hit.collider.DOKill(false);
                hit.collider.transform.DOScale(Vector3.one * 1.2f, 0.2f).OnComplete(() =>
                {
                    hit.collider.transform.DOScale(Vector3.one, 0.2f);
                });
                ShowCustomerOrderMenu();
                Debug.Log("hit game object  21" + hit.collider.gameObject.name);
            }
            else if (Physics.Raycast(ray, out hit, 100, hatLayerMask))
            {
                Debug.Log("hit game object 17 " + hit.collider.gameObject.name);
                hit.collider.DOKill(false);
                hit.collider.transform.DOScale(Vector3.one * 1.2f, 0.2f).OnComplete(() =>
                {
                    hit.collider.transform.DOScale(Vector3.one, 0.2f);
                });
                // A shelf's index addresses costumeContentList, so shelves and content entries
                // share the same order.
                if (hit.collider.GetComponent<HatShelfController>().hasCostumeOnIt == true)
                {
                    costumeContentList[hit.collider.GetComponent<HatShelfController>().index].HatIstouched();
                }
            }
            else if (EventSystem.current.IsPointerOverGameObject() == false && upgradeCostumePanelInstance.gameObject.activeSelf == true)
            {
                Debug.LogError("hide upgradeCostumePanelInstance");
                HideCostumeUpgradePanel();

            }
        }
        

    }
}
