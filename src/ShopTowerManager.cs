/*
 * Runs a stacked shop tower. It loads the saved tower level, turns on the exterior pieces up to
 * that level, and keeps the player character, the current customer and the hat decoration on the
 * floor being viewed. It also animates moving between floors and builds local notification
 * reminders from each floor's state. The shopFloor array may hold a basement below
 * shopFloorStartingIndex, so interior index equals tower level plus that offset, and most loops
 * run from the offset up to currentInteriorShopLevel. Awake must load progress before anything
 * reads currentTowerLevel, and SaveProgress persists the whole manager after level changes and
 * reveal animations.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenratix;
using DG.Tweening;

public class ShopTowerManager : MonoBehaviour {

    /// <summary>
    /// When set, IsTowerFullyUpgraded returns true whatever the top floor's level is.
    /// </summary>
    public bool forceShopFullyUpgraded = false;

    public AudioClip upgradeTowerSFX;
    public AudioClip dropSFX;
    public GameObject confettiPrefab;
    public AudioClip upgradeCostumeSFX;

    public AudioClip unlockIAPSfx;

    [Header("Important to set to shop starting index")]
    public int shopFloorStartingIndex = 0; // set to 1 if there's a basement

    [Space]
    public ShopExteriorController [ ] shopExteriorControllerList;

    /// <summary>
    /// Indexed from the very bottom floor, basement included, so index 0 is the basement when
    /// shopFloorStartingIndex is 1.
    /// </summary>
    public FloorController[] shopFloor;
    public GameObject smokePuffPrefab, smokePuffCustomerChangePrefab, smokePuffCustomerHappyPrefab;

    public Transform exteriorGroupTransform;
    public List<Costume.ID> costumeIDList { get; set; }
    public Transform hatDecoTransform { get; set; }
    /// <summary>
    /// Zero-based; LoadProgress caps it at 3 and UpgradeTower raises it by one.
    /// </summary>
    public int currentTowerLevel { get; set; }
    /// <summary>
    /// Highest unlocked shopFloor index, kept equal to currentTowerLevel + shopFloorStartingIndex;
    /// with a basement (offset 1) and tower level 2 it is 3, so the floor loops visit indices 1 to
    /// 3.
    /// </summary>
    int currentInteriorShopLevel { get; set; }

    /// <summary>
    /// Index into shopFloor of the floor on screen; MoveUp and MoveDown change it and reparent the
    /// player and customer to it.
    /// </summary>
    public int currentFloor = 0;

    public GameObject constructionBlockerObject, doubleCoinObject, unlimitedMissionObject, freeContinueObject;
    /// <summary>
    /// These flags are saved with the manager; once true, CheckOnObjects turns the matching object
    /// on at start.
    /// </summary>
    public bool hasRemovedBlocker { get; set; }
    public bool hasShownDoubleCoinObject { get; set; }
    public bool hasShownUnlimitedMissionObject { get; set; }
    public bool hasShownFreeContinueObject { get; set; }

    public Transform characterTransform;
    Transform costumeTransform;

	// Use this for initialization
	void Awake () {
        currentFloor = shopFloorStartingIndex;

        shopViewingYPos = shopFloor[shopFloorStartingIndex].transform.localPosition.y; // Stores value for where the default is for virtual ground 
        // LoadProgress must run before UpdateTower, because UpdateTower loops up to
        // currentTowerLevel, which loading sets and caps.
        LoadProgress();
        UpdateTower();
    }

    void Start()
    {
        UpdateHatDecoWithAnim(false);
        CheckOnObjects();
        UpdateExteriorAnimation();
        UpdateCharacterTransform();
        UpdateCustomerTransform();

        // The benefits of each floor's reached levels take effect; an upgrade runs its new one.
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            // The bound is inclusive, so a floor at level 2 runs benefits 0, 1 and 2; its benefit
            // list needs at least floorLevel + 1 entries.
            for (int level = 0; level <= shopFloor[i].floorLevel; level++)
            {
                shopFloor[i].GetUpgradeBenefitList()[level].ExecuteBenefit();
            }
        }
    }

    /// <summary>
    /// The same key is used for both loading and saving through ES2.
    /// </summary>
    public string savedFileName = "ShopTowerFile";
    float shopViewingYPos;

    Transform customerObjTransform;

    /// <summary>
    /// Needs customerObjTransform from UpdateCustomerTransform; the puff goes under the customer's
    /// parent slot at local zero, so it stays with the floor if the customer is destroyed.
    /// </summary>
    public void PlayCustomerHappyAfterCollectedReward()
    {
        customerObjTransform.GetComponent<CharacterBallController>().HappyFace();
        GameObject customerPuff = Instantiate(smokePuffCustomerHappyPrefab, customerObjTransform.parent);
        customerPuff.transform.localPosition = Vector3.zero;
    }

    public void PlayCustomerSmokePuff()
    {
        GameObject customerPuff = Instantiate(smokePuffCustomerChangePrefab, customerObjTransform.parent);
        customerPuff.transform.localPosition = Vector3.zero;
    }

    void UpdateCharacterTransform()
    {
        // The character is parented to the current floor's player slot, and the costume below
        // becomes its child so it follows every later reparent.
        characterTransform = Instantiate(CharacterManager.GetMainCharacter(), shopFloor[currentFloor].playerTransform).transform;
        characterTransform.GetComponent<CharacterBallController>().IdleBlinkingFace();

        costumeTransform = Instantiate(CostumeManager.GetMainCostume(), characterTransform).transform;
        costumeTransform.localRotation = Quaternion.Euler(Vector3.zero);        
    }

    public void DestroyCurrentCustomer()
    {
        Destroy(customerObjTransform.gameObject);
    }

    /// <summary>
    /// Returns with nothing changed when there is no customer order; otherwise replaces any
    /// existing customer on the current floor and picks the face from whether the order is
    /// completed.
    /// </summary>
    public void UpdateCustomerTransform()
    {
        if (GameManager.instance.customerOrderManagerInstance.customerInstance == null)
            return;
        
        if (customerObjTransform != null)
        {
            DestroyCurrentCustomer();
        }

        customerObjTransform = Instantiate(GameManager.instance.customerOrderManagerInstance.customerInstance, shopFloor[currentFloor].GetComponent<ShopFloorController>().customerTransform).transform;

        if (!GameManager.instance.customerOrderManagerInstance.isCompleted)
        {
            customerObjTransform.GetComponent<CharacterBallController>().IdleBlinkingFace();
        }
        else
        {            
            customerObjTransform.GetComponent<CharacterBallController>().HappyFace();
        }
        // The layer is set on the whole customer hierarchy, not just its root.
        GameManager.SetLayerOnAllRecursive(customerObjTransform.gameObject, 21);
    }

    public int GetQuotaRequirementFor(Shop.ShopFloor inputFloor)
    {
        // The enum value is cast straight to an array index, so Shop.ShopFloor values must line up
        // with shopFloor indices, basement included.
        return shopFloor[(int)inputFloor].hatsRequirementToOpenFloor;
    }

    public void RespawnBasementFloorHats()
    {
        // Always index 0, whatever shopFloorStartingIndex is.
        shopFloor[0].RespawnHats();
    }

    /// <summary>
    /// Registers at most four reminders: one at 10 s if any floor awaits collection, one at 10 s if
    /// any floor is ready to open, one at the soonest remaining sales time, and one generic
    /// reminder; each break keeps a category to a single reminder.
    /// </summary>
    public void RegisterForLocalNotification()
    {
        string shopName = "Infinite Pool";
        string notificationMessage = string.Empty;

        //code to register local notification for uncollected coins
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            if (shopFloor[i].currentShopState == Shop.ShopState.ShopIsWaitingForCollection)
            {
                notificationMessage = "Oops, you forgot to collect your sales";
                GameManager.instance.localNotificationInstance.RegisterForLocalNotification(10f, shopName, notificationMessage);
                break;
            }
        }

        //code to register local notification to open a floor
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            if (shopFloor[i].currentShopState == Shop.ShopState.ShopIsReadyToOpen)
            {
                notificationMessage = "Oops, you forgot to open your shop";
                GameManager.instance.localNotificationInstance.RegisterForLocalNotification(10f, shopName, notificationMessage);
                break;
            }
        }

        //code to register local notification for remaining open time
        // One reminder, for the open floor whose sales end soonest; none when no floor is selling.
        float closestTimeRemaining = 1000000;
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            if (shopFloor[i].currentShopState == Shop.ShopState.ShopIsOpenAndSelling)
            {
                float timeRemaining = shopFloor[i].GetShopTimeRemaining();
                if (timeRemaining < closestTimeRemaining)
                {
                    closestTimeRemaining = timeRemaining;
                }                
            }
        }
        // 1000000 works as a "no open floor" marker; with open floors at 300 and 120 seconds left,
        // 120 is registered, and a time at or above the marker registers nothing.
        if (closestTimeRemaining < 1000000)
        {
            notificationMessage = "Business was good. Time to collect our shop sales";
            GameManager.instance.localNotificationInstance.RegisterForLocalNotification(closestTimeRemaining, shopName, notificationMessage);
        }

        //code to register generic notification for inviting user back to the game.
        float triggerTime = 48 * 60 * 60;
        // triggerTime is 48 × 60 × 60 = 172800 seconds, two days.
        notificationMessage = "Aim. Shoot. Find cool hats. Play now!";

        GameManager.instance.localNotificationInstance.RegisterForLocalNotification(triggerTime, shopName, notificationMessage);
    }

    public void UpdateHatsOnFloors()
    {
        // Starts at 0 rather than shopFloorStartingIndex, so the basement's hats are refreshed
        // too.
        for(int i = 0; i <= currentInteriorShopLevel; i++)
        {
            shopFloor[i].UpdateHatsOnFloor();
        }
    }

    /// <summary>
    /// A shown flag always turns the object on; without it the object is hidden only when not
    /// purchased, so a purchased but not yet shown object keeps whatever active state it already
    /// has.
    /// </summary>
    void CheckOnObjects()
    {
        if (hasShownDoubleCoinObject)
        {
            doubleCoinObject.SetActive(true);
        }
        else
        {
            if (!Purchaser.HasPurchasedCoinDoubler)
            {
                doubleCoinObject.SetActive(false);
            }
        }

        if (hasShownFreeContinueObject)
        {
            freeContinueObject.SetActive(true);
        }
        else
        {
            if (!Purchaser.HasPurchasedFreeContinue)
            {
                freeContinueObject.SetActive(false);
            }
        }

        if (hasShownUnlimitedMissionObject)
        {
            unlimitedMissionObject.SetActive(true);
        }
        else
        {
            if (!Purchaser.HasPurchasedUnlimitedMission)
            {
                unlimitedMissionObject.SetActive(false);
            }
        }
    }

    public void ShowCoinDoublerObject(float delay)
    {
        doubleCoinObject.SetActive(true);
        doubleCoinObject.transform.localScale = Vector3.zero;

        // Grows from zero to 1.3 after the delay, then after another 0.51 s eases back to one; the
        // shown flag is set and saved only when that last tween ends.
        doubleCoinObject.transform.DOScale(Vector3.one * 1.3f, 0.5f).SetDelay(delay).OnStart(()=> {
            GameObject confetti = Instantiate(confettiPrefab, doubleCoinObject.transform.position, confettiPrefab.transform.rotation);
            SoundManager.PlaySFXInArray(SoundManager.instance.poofSFX, transform.position);

            GameObject smokePuff = Instantiate(smokePuffPrefab, doubleCoinObject.transform.position, smokePuffPrefab.transform.rotation);

        }).OnComplete(()=> {
            SoundManager.PlaySFXInArray(unlockIAPSfx, transform.position);

            doubleCoinObject.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetDelay(0.51f).OnComplete(()=> {
                hasShownDoubleCoinObject = true;
                SaveProgress();
            });
        });
        // This save runs at once, before any tween starts, so it stores the shown flag as it was
        // before this call.
        SaveProgress();
    }

    /// <summary>
    /// Same reveal sequence as ShowCoinDoublerObject, applied to the unlimited mission object and
    /// its flag.
    /// </summary>
    public void ShowUnlimitedMissionObject(float delay)
    {
        unlimitedMissionObject.SetActive(true);
        unlimitedMissionObject.transform.localScale = Vector3.zero;

        unlimitedMissionObject.transform.DOScale(Vector3.one * 1.3f, 0.5f).SetDelay(delay).OnStart(() => {
            SoundManager.PlaySFXInArray(SoundManager.instance.poofSFX, transform.position);
            GameObject confetti = Instantiate(confettiPrefab, unlimitedMissionObject.transform.position, confettiPrefab.transform.rotation);
            GameObject smokePuff = Instantiate(smokePuffPrefab, unlimitedMissionObject.transform.position, smokePuffPrefab.transform.rotation);
        }).OnComplete(() => {

            SoundManager.PlaySFXInArray(unlockIAPSfx, transform.position);
            unlimitedMissionObject.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetDelay(0.51f).OnComplete(() => {
                hasShownUnlimitedMissionObject = true;
                SaveProgress();
            });
        });
        SaveProgress();
    }

    /// <summary>
    /// Same reveal sequence as ShowCoinDoublerObject, applied to the free continue object and its
    /// flag.
    /// </summary>
    public void ShowFreeContinueObject(float delay)
    {
        freeContinueObject.SetActive(true);
        freeContinueObject.transform.localScale = Vector3.zero;

        freeContinueObject.transform.DOScale(Vector3.one * 1.3f, 0.5f).SetDelay(delay).OnStart(() => {
            SoundManager.PlaySFXInArray(SoundManager.instance.poofSFX, transform.position);
            GameObject confetti = Instantiate(confettiPrefab, freeContinueObject.transform.position, confettiPrefab.transform.rotation);
            GameObject smokePuff = Instantiate(smokePuffPrefab, freeContinueObject.transform.position, smokePuffPrefab.transform.rotation);
        }).OnComplete(() => {

            SoundManager.PlaySFXInArray(unlockIAPSfx, transform.position);
            freeContinueObject.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetDelay(0.51f).OnComplete(() => {
                hasShownFreeContinueObject = true;
                SaveProgress();
            });
        });
        SaveProgress();
    }

    /// <summary>
    /// Turns on exteriors 0 to currentTowerLevel inclusive and never turns any off, so higher
    /// exteriors keep their scene state.
    /// </summary>
    void UpdateTower() {
        for (int i = 0; i <= currentTowerLevel; i++)
        {
            shopExteriorControllerList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Set to 1 only when no save exists yet; otherwise it comes from the loaded file.
    /// </summary>
    public float fileVersion { get; set; }
    public void LoadProgress()
    {
        if (ES2.Exists(savedFileName)) // Does the file exist?
        {
            // Loads saved values into this existing instance rather than creating a new one.
            ES2.Load<ShopTowerManager>(savedFileName,this);
        }
        else
        {
            fileVersion = 1f;

            // Writes a first file with the current defaults, so the next launch takes the load
            // branch.
            SaveProgress();
        }

        currentInteriorShopLevel = currentTowerLevel + shopFloorStartingIndex;

        // A saved level above 3 is clamped and resaved; saved level 5 with offset 1 becomes level
        // 3 and interior level 4.
        if (currentTowerLevel > 3)
        {
            currentTowerLevel = 3;
            currentInteriorShopLevel = currentTowerLevel + shopFloorStartingIndex;
            SaveProgress();
        }
    }

    public void SaveProgress()
    {
        ES2.Save<ShopTowerManager>(this, savedFileName);
    }

    public string GetFloorName(int index)
    {
        // Takes a tower-level index into the exterior list, not a shopFloor index.
        return shopExteriorControllerList[index].floorName;
    }

    /// <summary>
    /// Returns true on the first floor that needs attention, so floors after it do not get their
    /// upgrade flag refreshed on that call.
    /// </summary>
    public bool AnyActionsRequired()
    {
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            shopFloor[i].UpdateUpradeRequirementMet();

            // && binds tighter than ||, so this is true when a floor is neither ready to open nor
            // open and selling (for example waiting for collection), or when it can upgrade in any
            // state.
            if (shopFloor[i].currentShopState != Shop.ShopState.ShopIsReadyToOpen && shopFloor[i].currentShopState != Shop.ShopState.ShopIsOpenAndSelling || shopFloor[i].ableToUpgrade)
                return true;
        }

        // An upgradable costume also counts as a pending action when no floor needs one.
        if (CostumeManager.GetAvailableHatsForUpgrade().costumeID != Costume.ID.CostumeNone)
            return true;

        return false;
    }

    public bool AnyFloorReadyToOpen()
    {
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            if (shopFloor[i].currentShopState == Shop.ShopState.ShopIsReadyToOpen)
                return true;
        }

        return false;
    }

    public void UpdateShopStates()
    {
        for(int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++) {
            shopFloor[i].UpdateShopStates();
        }
    }

    /// <summary>
    /// Picks in tiers after refreshing states: a floor waiting for collection, then one ready to
    /// open, then the open floor ending soonest; within a tier the lowest index wins.
    /// </summary>
    public FloorController GetShopFloorForNextStep()
    {
        UpdateShopStates();
        //highest priority: Uncollected sales
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {            
            if (shopFloor[i].currentShopState == Shop.ShopState.ShopIsWaitingForCollection)
            {
                return shopFloor[i];
            }
        }

        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            if (shopFloor[i].currentShopState == Shop.ShopState.ShopIsReadyToOpen)
            {
                return shopFloor[i];
            }
        }

        return GetTheClosestTimeRemaining();
    }

    public int GetNumberOfFloorUpgrades()
    {
        int totalFloorLevel = 0;
        // Each unlocked shop floor counts its level plus one.
        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            // A floor at level 0 counts 1, so floors at levels 0 and 2 give 1 + 3 = 4.
            totalFloorLevel += (shopFloor[i].floorLevel + 1);
        }
        return totalFloorLevel;
    }

    FloorController GetTheClosestTimeRemaining()
    {
        int tempClosestFloorIndex = -1;
        // Zero here means no candidate yet, so the first open floor found is always taken and
        // later floors replace it only with strictly less time, keeping the lower index on ties.
        float tempClosestTimeRemaining = 0;

        for (int i = shopFloorStartingIndex; i <= currentInteriorShopLevel; i++)
        {
            if (shopFloor[i].currentShopState == Shop.ShopState.ShopIsOpenAndSelling)
            {
                float timeRemaining = shopFloor[i].GetShopTimeRemaining();

                if (tempClosestTimeRemaining == 0 || timeRemaining < tempClosestTimeRemaining)
                {
                    tempClosestTimeRemaining = timeRemaining;
                    tempClosestFloorIndex = i;
                }
            }
        }

        //default setting when there's nothing to get, just get the floor to the bottom section
        if (tempClosestFloorIndex < 0)
        {
            tempClosestFloorIndex = shopFloorStartingIndex;
        }

        return shopFloor[tempClosestFloorIndex];
    }

    /// <summary>
    /// Requires characterTransform, since the new costume is parented to it; the old costume, if
    /// any, is destroyed first.
    /// </summary>
    public void UpdateCostume()
    {
        if ((costumeTransform) != null)
        {
            Destroy(costumeTransform.gameObject);
        }

        costumeTransform = Instantiate(CostumeManager.GetMainCostume(),characterTransform).transform;
        costumeTransform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void UpdateExteriorAnimation()
    {
        for(int i = 0; i <= currentTowerLevel; i++)
        {
            // Exterior i shows the state of the interior floor offset by shopFloorStartingIndex.
            shopExteriorControllerList[i].UpdateAnimation(shopFloor[i+shopFloorStartingIndex].currentShopState);
        }
    }

    public void UpdateHatDecoWithAnim(bool shouldAnimate)
    {
        if (hatDecoTransform != null)
        {
            Destroy(hatDecoTransform.gameObject);
        }

        // Created with no parent; the exterior at the current tower level then places it, animated
        // or not.
        hatDecoTransform = Instantiate(CostumeManager.GetMainCostume()).transform;
        GameManager.SetLayerOnAllRecursive(hatDecoTransform.gameObject, 16);
        shopExteriorControllerList[currentTowerLevel].HatDecoAppearWithAnim(hatDecoTransform, shouldAnimate);
    }

    public List<Costume.ID> GetAvailableCostumeIDListBasedOnTowerLevel()
    {
        // The property is replaced with a new list on every call, and floors whose costume list is
        // null add nothing.
        costumeIDList = new List<Costume.ID>();

        // The upper bound is clamped to the array length; with offset 1, tower level 2 and five
        // floors, i runs 1 to 3.
        for (int i = shopFloorStartingIndex;i < Mathf.Min(shopFloorStartingIndex+ (currentTowerLevel + 1), shopFloor.Length); i++)
        {
            var floor = shopFloor[i];
            var costumeList = floor.GetCostumeList();
            if (costumeList != null)
            {
                for (int j = 0; j < costumeList.Count; j++)
                {
                    costumeIDList.Add(costumeList[j].costumeID);
                }
            }
        }

        return costumeIDList;
    }

    /// <summary>
    /// Has no upper bound check: currentTowerLevel after the increment must still index
    /// shopExteriorControllerList, which IsTowerMaxed lets callers check first.
    /// </summary>
    public void UpgradeTower()
    {
        currentTowerLevel++;
        GameManager.instance.maxLife += 1;
        GameManager.instance.initMaxLife += 1;

        Debug.LogError(" tower upgrade " + currentTowerLevel);

        currentInteriorShopLevel = currentTowerLevel + shopFloorStartingIndex;
        // Progress is saved before the animation starts, so the new level persists even if the
        // animation never finishes.
        SaveProgress();

        GameSingleton.JustAddedANewFloor = true;

        SoundManager.PlaySFXInArray(upgradeTowerSFX, transform.position);
        // The hat shrinks in 0.2 s, then the new exterior is switched on, raised 100 units and
        // after 0.5 s dropped back in 0.15 s.
        hatDecoTransform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(() => {            
            Transform newExtTrans = shopExteriorControllerList[currentTowerLevel].transform;
            newExtTrans.gameObject.SetActive(true);
            Vector3 vec = newExtTrans.transform.position;
            float posY = vec.y;
            vec.y += 100;
            newExtTrans.position = vec;
            newExtTrans.DOMoveY(posY, 0.15f).SetDelay(0.5f).OnStart(() => {

            }).OnComplete(() => {
                SoundManager.PlaySFXInArray(dropSFX, this.transform.position);
                GameObject smokePuff = Instantiate(smokePuffPrefab, newExtTrans.GetComponent<ShopExteriorController>().particleTransformSlot);
                // Squash and stretch on the whole exterior group: to 1.2/1.2/0.8 in 0.1 s, to
                // 0.9/0.9/1.1 from 0.1 s, back to one from 0.25 s, then the hat reappears on the
                // new top exterior.
                exteriorGroupTransform.DOScale(new Vector3(1.2f,1.2f,0.8f), 0.1f);
                exteriorGroupTransform.DOScale(new Vector3(0.9f,0.9f,1.1f), 0.15f).SetDelay(0.1f);
                exteriorGroupTransform.DOScale(Vector3.one, 0.1f).SetDelay(0.25f).OnComplete(()=> {
                    //new exterior object has dropped down
                    //new hat deco will come out
                    shopExteriorControllerList[currentTowerLevel].HatDecoAppearWithAnim(hatDecoTransform, true);
                });
            });

            
        });             
        // Runs right away, not after the animation ends.
        CostumeManager.ResetAvailableCostume(); //NOTE: RESET AVAILABLE COSTUMES TO RECALCULATE ON SHOP MENU                 
    }

    void UpdateCustomerPosition()
    {
        if (GameManager.instance.customerOrderManagerInstance.customerInstance == null)
            return;

        if (customerObjTransform == null)
        {
            UpdateCustomerTransform();
        }

        // Passing false keeps the customer's local offsets, so it sits at the new floor's slot
        // instead of keeping its world position.
        customerObjTransform.SetParent(shopFloor[currentFloor].GetComponent<ShopFloorController>().customerTransform, false);
    }

    void UpdatePlayerPosition()
    {
        if (characterTransform == null)
        {
            UpdateCharacterTransform();
        }
        
        // Reparenting with false keeps local offsets, so the character snaps to the new floor's
        // player slot.
        characterTransform.SetParent(shopFloor[currentFloor].playerTransform, false);
    }

    public void UpgradeEverything()
    {
        // Same level 3 as the cap in LoadProgress; every floor, basement included, gets MaxUpgrade
        // before one save.
        currentTowerLevel = 3;
        currentInteriorShopLevel = currentTowerLevel + shopFloorStartingIndex;
        for(int i = 0; i < shopFloor.Length; i++)
        {
            shopFloor[i].MaxUpgrade();
        }
        SaveProgress();
    }

    public bool IsTowerFullyUpgraded()
    {
        if (forceShopFullyUpgraded)
        {
            return true;
        }

        // Judged by the last array floor alone reaching level 4.
        return shopFloor[shopFloor.Length - 1].floorLevel == 4;
    }

    public bool IsTowerMaxed()
    {
        // True when the current level is the last exterior index; GetNextExteriorToUpgrade reads
        // level + 1, so it only works while this is false.
        return currentTowerLevel + 1 == shopExteriorControllerList.Length;
    }

    public ShopExteriorController GetNextExteriorToUpgrade()
    {
        return shopExteriorControllerList[currentTowerLevel + 1];
    }

    public FloorController GetCurrentFloor()
    {
        return shopFloor[currentFloor];
    }

    public int GetNumberOfTimesFloorOpened(Shop.ShopFloor inputFloor)
    {
        return shopFloor[(int)inputFloor].numberOfTimesFloorOpened;
    }

	public bool IsCurrentFloorTop()
    {
        // The top is the highest unlocked floor, while MoveUp itself stops only at the last array
        // index.
        return currentFloor == currentInteriorShopLevel;
    }

    public bool IsCurrentFloorBottom()
    {
        // The basement counts as the bottom only while it is accessible; otherwise the first shop
        // floor is.
        if (shopFloor[0].isFloorAccessible)
        {
            return currentFloor == 0;
        }
        else
        {
            return currentFloor == shopFloorStartingIndex;
        }
    }

    /// <summary>
    /// The old floor slides down in world space while the new one is placed 20 units above the
    /// viewing height and eased to it in local space; both take 0.3 s.
    /// </summary>
    public void MoveUp()
    {
        if (currentFloor == (shopFloor.Length - 1))
        {
            return;
        }
        
        currentFloor++;

        GameManager.instance.canvasMenuInstance.shopMenuInstance.HideSpeechBubble();

        shopFloor[currentFloor - 1].transform.DOMoveY(shopViewingYPos-100, 0.3f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            SoundManager.PlaySFXInArray(SoundManager.instance.elevatorDingSFX, transform.position);

            // After the slide, the old floor is parked at a fixed local height 100 below the
            // viewing height, whatever world position the tween ended at.
            Vector3 vec = shopFloor[currentFloor - 1].transform.localPosition;
            vec.y = shopViewingYPos - 100; //put it far far below to avoid conflict
            shopFloor[currentFloor - 1].transform.localPosition = vec;

            ShouldShowSpeechBubble();
        });

        Vector3 newPos = shopFloor[currentFloor].transform.localPosition;
        newPos.y = shopViewingYPos + 20;
        newPos.x = 0f;
        newPos.z = 0f;
        shopFloor[currentFloor].transform.localPosition = newPos;

        shopFloor[currentFloor].transform.DOLocalMoveY(shopViewingYPos, 0.3f).SetEase(Ease.OutQuart);

        UpdatePlayerPosition();
        // Floors below shopFloorStartingIndex move only the player; the customer stays on the last
        // shop floor.
        if (currentFloor >= shopFloorStartingIndex)
        {
            UpdateCustomerPosition();
        }
    }

    public void ShouldShowSpeechBubble()
    {
        // No speech bubble on floors below shopFloorStartingIndex, such as the basement.
        if(currentFloor >= shopFloorStartingIndex)
        {
            GameManager.instance.canvasMenuInstance.shopMenuInstance.ShowSpeechBubble();
        }
    }

    /// <summary>
    /// Mirror of MoveUp: the old floor slides up 100 and is parked there, and the new floor starts
    /// 20 below the viewing height.
    /// </summary>
    public void MoveDown()
    {
        if (currentFloor == 0)
        {
            return;
        }

        GameManager.instance.canvasMenuInstance.shopMenuInstance.HideSpeechBubble();

        currentFloor--;
        shopFloor[currentFloor + 1].transform.DOMoveY(shopViewingYPos + 100, 0.3f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            SoundManager.PlaySFXInArray(SoundManager.instance.elevatorDingSFX, transform.position);
            Vector3 vec = shopFloor[currentFloor + 1].transform.localPosition;
            vec.y = shopViewingYPos + 100; //put it far far above to avoid conflict
            shopFloor[currentFloor + 1].transform.localPosition = vec;

            ShouldShowSpeechBubble();
        });

        Vector3 newPos = shopFloor[currentFloor].transform.localPosition;
        newPos.y = shopViewingYPos - 20;
        newPos.x = 0f;
        newPos.z = 0f;
        shopFloor[currentFloor].transform.localPosition = newPos;

        shopFloor[currentFloor].transform.DOLocalMoveY(shopViewingYPos, 0.3f).SetEase(Ease.OutQuart);

        UpdatePlayerPosition();
        if (currentFloor >= shopFloorStartingIndex)
        {
            UpdateCustomerPosition();
        }
    }
}
