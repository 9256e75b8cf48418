/*
 * Wraps Unity IAP in a singleton that survives scene loads. It registers the game's products,
 * starts purchases, validates receipts and grants rewards, and keeps owned unlocks in
 * ObscuredPrefs-backed flags that static properties expose. Awake loads the cached flags and the
 * special-offer timer state, and starts store initialization; OnInitialized then fills the static
 * controller fields, refreshes the gem-sale flag and rechecks the subscription from its receipt. A
 * purchase runs from BuyInAppWithCallBack or BuyInAppProductID through BuyProductID to the store,
 * and ends in ProcessPurchase or OnPurchaseFailed, where an optional one-shot success or failure
 * callback is consumed and cleared. RestorePurchases sets isRestoring so ProcessPurchase re-grants
 * only the four unlock products and the subscription.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Seconds from startup until the Inspector start date, set in Awake only when the offer has
    /// both started and ended; a value at or below zero means the dated window has opened.
    /// </summary>
    public float timeToSpecialOfferInSeconds { get; set; }
    /// <summary>
    /// Seconds from startup until the Inspector end date, computed alongside
    /// timeToSpecialOfferInSeconds; a value above zero means the dated window has not closed yet.
    /// </summary>
    public float timeRemainingSpecialOfferInSeconds { get; set; }

    public delegate void CallBackFunction();
    /// <summary>
    /// Every static member dereferences this without a null check, so they all need an Awake to
    /// have run first.
    /// </summary>
    private static Purchaser instance;

    /// <summary>
    /// Static so the store connection outlives any single Purchaser; OnInitialized is the only
    /// place in this class that assigns it and m_StoreExtensionProvider.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;        // The Unity Purchasing system
    /// <summary>
    /// True while an Apple restore is running; it makes ProcessPurchase take its restore branch,
    /// which skips callbacks and grants only the unlocks and the subscription.
    /// </summary>
    private bool isRestoring = false;
    /// <summary>
    /// Set by UpdateGemPackSaleStatus once the store has initialized, and false until then.
    /// </summary>
    private bool gemPackSaleIsOn = false;
    /// <summary>
    /// specialOfferSaleEnded is persisted under SaleHasEnded, while specialOfferHasStarted is not
    /// stored itself and is rebuilt from the presence of the TimeEndSale key.
    /// </summary>
    private bool specialOfferSaleEnded = false;
    private bool specialOfferHasStarted = false;

    /// <summary>
    /// Seconds added to the current unbiased time when the offer timer starts; for example, 86400
    /// puts the end time one day later.
    /// </summary>
    public float durationForInitialSpecialBundleOffer;
    /// <summary>
    /// Both date strings are read with DateTime.Parse in the device culture and are used only once
    /// the offer has started and ended, to define a second, dated sale window.
    /// </summary>
    public string specialOfferStartDateString;
    public string specialOfferEndDateString;
    /// <summary>
    /// Absolute end of the initial offer, persisted through ToFileTime as a decimal string under
    /// TimeEndSale.
    /// </summary>
    private DateTime saleEndTime;

    /// <summary>
    /// Registered as non-consumables in InitializePurchasing; coinsProductID and gemsProductID are
    /// registered as consumables.
    /// </summary>
    public string[] inAppProductID;
    public string[] coinsProductID;
    public string[] gemsProductID;

    //for in app call back
    protected Action<string> callbackAction = null;
    /// <summary>
    /// One-shot handlers set by BuyInAppWithCallBack; whichever one fires is followed by
    /// ResetCallBack, which clears both, so each pair serves a single purchase.
    /// </summary>
    protected Action<string> failCallbackAction = null;

    /// <summary>
    /// In-memory copies of ObscuredPrefs flags, loaded in Awake and set together with their prefs
    /// by the Purchase methods.
    /// </summary>
    private ObscuredBool hasPurchasedFreeContinue = false;
    private ObscuredBool hasPurchasedCoinDoubler = false;
    private ObscuredBool hasPurchasedUnlimitedMission = false;
    private ObscuredBool hasPurchasedSpecialBundleOffer = false;
    private ObscuredBool hasPurchasedSomething = false;

    /// <summary>
    /// Written by ActivateSubscriptionMode, DeactivateSubscriptionMode and OnInitialized from the
    /// subscription receipt.
    /// </summary>
    private ObscuredBool isSubscriptionActive = false;
    
    private void Awake()
    {
        // A second instance destroys its whole GameObject and returns at once; because Destroy is
        // deferred, the return keeps it from claiming the singleton or loading state.
        if(instance != null)
         {
            Destroy(gameObject);
            return;
       }
		
		DontDestroyOnLoad(this);
		
        instance = this;

		// Store initialization is started before the prefs are read; OnInitialized later replaces
		// the cached subscription flag when a subscription receipt passes its checks.
		if (m_StoreController == null) {
			InitializePurchasing ();
		} 

        specialOfferSaleEnded = PlayerPrefsX.GetBool("SaleHasEnded");
        hasPurchasedFreeContinue = ObscuredPrefs.GetBool("HasPurchasedFreeContinue");
        hasPurchasedCoinDoubler = ObscuredPrefs.GetBool("HasPurchasedCoinDoubler");
        hasPurchasedUnlimitedMission = ObscuredPrefs.GetBool("HasPurchasedUnlimitedMission");
        hasPurchasedSomething = ObscuredPrefs.GetBool("HasPurchasedSomething");
        hasPurchasedSpecialBundleOffer = ObscuredPrefs.GetBool("HasPurchasedSpecialBundleOffer");
        isSubscriptionActive = ObscuredPrefs.GetBool("IsSubscriptionActive");
        
        // The presence of the key alone marks the offer as started, even when the stored end time
        // has already passed.
        if (PlayerPrefs.HasKey("TimeEndSale"))
        {
            // FromFileTime reverses the ToFileTime string written by
            // StartSpecialOfferSaleTimerNow.
            saleEndTime = DateTime.FromFileTime(Convert.ToInt64(PlayerPrefs.GetString("TimeEndSale")));
            specialOfferHasStarted = true;
        }
        
        // The dated-window seconds are computed only here; for example, an end date 1 day, 2 h, 3
        // min and 4 s away gives 86400 + 7200 + 180 + 4 = 93784, with milliseconds dropped, and a
        // past date gives a negative total.
        if (specialOfferSaleEnded && specialOfferHasStarted)
        {
            DateTime endDateTo = DateTime.Parse(specialOfferEndDateString);
            TimeSpan endDateDifferent = endDateTo - System.DateTime.Now;
            timeRemainingSpecialOfferInSeconds = endDateDifferent.Days * 24 * 3600 + endDateDifferent.Hours * 3600 + endDateDifferent.Minutes * 60 + endDateDifferent.Seconds;

            DateTime startDateTo = DateTime.Parse(specialOfferStartDateString);
            TimeSpan startDateDifferent = startDateTo - System.DateTime.Now;
            timeToSpecialOfferInSeconds = startDateDifferent.Days * 24 * 3600 + startDateDifferent.Hours * 3600 + startDateDifferent.Minutes * 60 + startDateDifferent.Seconds;
        }
    }

    /// <summary>
    /// Starts the initial offer countdown once: it does nothing after the offer has started or
    /// ended, and otherwise stores and persists the current unbiased time plus
    /// durationForInitialSpecialBundleOffer.
    /// </summary>
    public static void StartSpecialOfferSaleTimerNow()
    {
        if (instance.specialOfferSaleEnded || instance.specialOfferHasStarted)
        {
            return;
        }

        DateTime nowPlusDelay = UnbiasedTime.Instance.Now().AddSeconds(instance.durationForInitialSpecialBundleOffer);
        instance.saleEndTime = nowPlusDelay;
        instance.specialOfferHasStarted = true;
        PlayerPrefs.SetString("TimeEndSale", instance.saleEndTime.ToFileTime().ToString());
    }

    /// <summary>
    /// Marks the offer as ended and persists that; the started state and TimeEndSale are left
    /// alone, which moves Awake and ShouldShowSpecialOfferBundle to the dated window.
    /// </summary>
    public static void EndSpecialOfferSale()
    {
        instance.specialOfferSaleEnded = true;
        PlayerPrefsX.SetBool("SaleHasEnded", instance.specialOfferSaleEnded);
    }

    /// <summary>
    /// When the offer has started and ended and the dated window is open, returns the time left to
    /// the end date measured against DateTime.Now; otherwise returns the stored TimeEndSale minus
    /// the unbiased now, which turns negative once that moment passes.
    /// </summary>
    public static TimeSpan GetSaleTimeRemaining()
    {
        if (instance.specialOfferHasStarted && instance.specialOfferSaleEnded)
        {
            if (instance.timeRemainingSpecialOfferInSeconds > 0 && instance.timeToSpecialOfferInSeconds <= 0)
            {
                DateTime endDateTo = DateTime.Parse(instance.specialOfferEndDateString);
                TimeSpan endDateDifferent = endDateTo - System.DateTime.Now;
                return endDateDifferent;
            }
        }
        DateTime then = DateTime.FromFileTime(Convert.ToInt64(PlayerPrefs.GetString("TimeEndSale")));
        DateTime now = UnbiasedTime.Instance.Now();
        return then-now;
    }

    /// <summary>
    /// Unlocks and equips the subscription costume, persists the flag and refreshes the player and
    /// shop tower visuals; ProcessPurchase calls it for a validated subscription purchase or
    /// restore.
    /// </summary>
    public static void ActivateSubscriptionMode()
    {
        CostumeManager.UnlockCostumeWithID(Costume.ID.Costume13);
        CostumeManager.SetMainCostume(Costume.ID.Costume13);

        instance.isSubscriptionActive = true;
        ObscuredPrefs.SetBool("IsSubscriptionActive", instance.isSubscriptionActive);
        
        GameManager.instance.shopTowerInstance.RespawnBasementFloorHats();
        GameManager.instance.playerInstance.UpdateCostumeWithAnim(false);
        GameManager.instance.shopTowerInstance.UpdateHatDecoWithAnim(false);
        GameManager.instance.shopTowerInstance.UpdateCostume();
    }

    public static void DeactivateSubscriptionMode()
    {
        // Before the tutorial reaches MetaFlowTutorial this does nothing, so the flag and the
        // costume unlock stay as they were.
        if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState >= Tutorial.State.MetaFlowTutorial)
        {
            CostumeManager.LockCostumeWithID(Costume.ID.Costume13);
            // The main costume is cleared only if it was the subscription costume, and the player
            // and tower visuals are refreshed only in that case.
            if (CostumeManager.GetMainCostumeID() == Costume.ID.Costume13)
            {
                CostumeManager.SetMainCostume(Costume.ID.CostumeNone);
                GameManager.instance.playerInstance.UpdateCostumeWithAnim(false);
                GameManager.instance.shopTowerInstance.UpdateHatDecoWithAnim(false);
                GameManager.instance.shopTowerInstance.UpdateCostume();
            }
            GameManager.instance.shopTowerInstance.RespawnBasementFloorHats();
            instance.isSubscriptionActive = false;
            ObscuredPrefs.SetBool("IsSubscriptionActive", instance.isSubscriptionActive);
        }
    }

    /// <summary>
    /// These static getters return the singleton's in-memory flags loaded in Awake or set since,
    /// not a fresh ObscuredPrefs read.
    /// </summary>
    public static bool IsSubscriptionActive
    {
        get
        {
            return instance.isSubscriptionActive;
        }
    }

    public static bool HasPlayerPurchasedSomething
    {
        get
        {
            return instance.hasPurchasedSomething;
        }
    }

    //to indicate if the player has bought the coin doubler or not
    public static bool HasPurchasedCoinDoubler
    {
        get
        {
            return instance.hasPurchasedCoinDoubler;
        }
    }

    /// <summary>
    /// Holds the last UpdateGemPackSaleStatus result and stays false until the store has
    /// initialized.
    /// </summary>
    public static bool GemPackSaleIsOn
    {
        get
        {
            return instance.gemPackSaleIsOn;
        }
    }

    public static bool HasPurchasedUnlimitedMission
    {
        get
        {
            return instance.hasPurchasedUnlimitedMission;
        }
    }

    public static bool HasPurchasedSpecialBundleOffer
    {
        get
        {
            return instance.hasPurchasedSpecialBundleOffer;
        }
    }

    public static bool HasPurchasedFreeContinue
    {
        get
        {
            return instance.hasPurchasedFreeContinue;
        }
    }
    
    /// <summary>
    /// Registers every configured product and hands this listener to UnityPurchasing; the outcome
    /// arrives later in OnInitialized or OnInitializeFailed, and a repeat call after success
    /// returns at once.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < inAppProductID.Length; i++)
        {
            builder.AddProduct(inAppProductID[i], ProductType.NonConsumable);
        }

        for (int i = 0; i < coinsProductID.Length; i++)
        {
            builder.AddProduct(coinsProductID[i], ProductType.Consumable);
        }

        for (int i = 0; i < gemsProductID.Length; i++)
        {
            builder.AddProduct(gemsProductID[i], ProductType.Consumable);
        }

        // The subscription is added with an App Store mapping to the same string, so its
        // store-specific id on Apple equals its generic id.
        builder.AddProduct("com.kisekigames.sp.infinitepool.royal", ProductType.Subscription, new IDs
            {
                { "com.kisekigames.sp.infinitepool.royal", AppleAppStore.Name }
            });

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both statics are assigned together in OnInitialized.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    private void StopActivityIndicator()
    {
        Handheld.StopActivityIndicator();
    }

    //for in app call back handling
    public static void BuyInAppWithCallBack(string productId, Action<string> inputCallback, Action<string> inputFailCallback)
    {
        // The callbacks are stored before the purchase starts, so both the immediate failures in
        // BuyProductID and the later ProcessPurchase or OnPurchaseFailed results can reach them.
        instance.callbackAction = inputCallback;
        instance.failCallbackAction = inputFailCallback;
        instance.BuyProductID(productId);
    }

    /// <summary>
    /// Entry point without callbacks: it clears isRestoring so that ProcessPurchase takes its
    /// normal path and applies the built-in reward for the product id.
    /// </summary>
    public void BuyInAppProductID(string productId)
    {
        isRestoring = false;
        BuyProductID(productId);
    }

    /// <summary>
    /// Only starts a store purchase; its result arrives later through ProcessPurchase or
    /// OnPurchaseFailed. Problems found here go to failCallbackAction when one is set and otherwise
    /// produce no response.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            // WithID yields null for an unregistered id, and a registered product the store did
            // not return has availableToPurchase false; either case takes the failure path.
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                if (failCallbackAction != null)
                {
                    failCallbackAction("Product is not ready. Please try again later");
                    ResetCallBack();
                }
            }
        }
        else
        {
            if (failCallbackAction != null)
            {
                failCallbackAction("Purchaser is not initialised. Please try again later");
                ResetCallBack();
            }
        }
    }

	public static void DisableIndicator(){
	}
    /// <summary>
    /// On Apple players the restore runs through the store; on other platforms the fail callback
    /// gets an empty string and the overlay is hidden at once.
    /// </summary>
    public static void RestorePurchases()
    {
        SoundManager.PlayTapSFX();
        // The purchase overlay is hidden on every exit: here, inside the restore completion
        // callback, and in the non-Apple branch.
        if (!instance.IsInitialized())
        {
            Debug.Log("got into not initialized");
            if (instance.failCallbackAction != null)
            {
                Debug.Log("got into fail callback action");
                instance.failCallbackAction("Purchaser is not initialised. Please try again later");
                instance.ResetCallBack();
            }
            GameManager.instance.canvasMenuInstance.settingMgrInstance.HidePurchaseOverlay();
            return;
        }

		// RestoreTransactions is reached only through IAppleExtensions, so this check limits it to
		// iOS and macOS players.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("got into restoring");
            IAppleExtensions appleExtensions = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Purchase events count as restores until the callback, which also hides the overlay.
            // Each restored product arrives separately through ProcessPurchase.
            instance.isRestoring = true;
            appleExtensions.RestoreTransactions((bool result) =>
            {
                instance.isRestoring = false;
                GameManager.instance.canvasMenuInstance.settingMgrInstance.HidePurchaseOverlay();
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }

        else
        {
            if (instance.failCallbackAction != null)
            {
                instance.failCallbackAction("");
                instance.ResetCallBack();
            }
            GameManager.instance.canvasMenuInstance.settingMgrInstance.HidePurchaseOverlay();
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both statics makes IsInitialized true, which enables BuyProductID,
        // RestorePurchases and the price lookups.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        var appleExtensions = extensions.GetExtension<IAppleExtensions>();
        // Deferred purchases are routed to OnDeferred.
        appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        // Store promotion visibility: free continue keeps the default, while unlimited mission and
        // coin doubler are shown.
        appleExtensions.SetStorePromotionVisibility(controller.products.WithID("com.kisekigames.sp.infinitepool.freecontinue"), AppleStorePromotionVisibility.Default);
        appleExtensions.SetStorePromotionVisibility(controller.products.WithID("com.kisekigames.sp.infinitepool.unlimitedmission"), AppleStorePromotionVisibility.Show);
        appleExtensions.SetStorePromotionVisibility(controller.products.WithID("com.kisekigames.sp.infinitepool.coindoubler"), AppleStorePromotionVisibility.Show);
        
        // Introductory price data keyed by store-specific id for SubscriptionManager; it may be
        // null, which the lookup below checks before indexing.
        Dictionary<string, string> introductory_info_dict = appleExtensions.GetIntroductoryPriceDictionary();
        // Prices are available now that m_StoreController is set, so the gem-sale check compares
        // real prices instead of the -1 marker.
        UpdateGemPackSaleStatus();
        
        // Stays false unless a subscription receipt passes the check and reports isSubscribed as
        // True; false leads to DeactivateSubscriptionMode below.
        bool subscriptionIsActive = false;
        
        foreach (var item in controller.products.all)
        {
            // Only products with a stored receipt are examined, so a subscription never bought
            // leaves the flag false.
            if (item.receipt != null)
            {
                if (item.definition.type == ProductType.Subscription)
                {
                    if (checkIfProductIsAvailableForSubscriptionManager(item.receipt))
                    {
                        string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(item.definition.storeSpecificId)) ? null : introductory_info_dict[item.definition.storeSpecificId];
                        SubscriptionManager p = new SubscriptionManager(item, intro_json);
                        SubscriptionInfo info = p.getSubscriptionInfo();

                        // Overwrites the flag loaded in Awake with the receipt's answer, counting
                        // any result other than Result.True as not subscribed.
                        isSubscriptionActive = info.isSubscribed() == Result.True;
                        subscriptionIsActive = isSubscriptionActive;
                        ObscuredPrefs.SetBool("IsSubscriptionActive", isSubscriptionActive);

                        Debug.Log("product id is: " + info.getProductId());
                        Debug.Log("purchase date is: " + info.getPurchaseDate());
                        Debug.Log("subscription next billing date is: " + info.getExpireDate());
                        Debug.Log("is subscribed? " + info.isSubscribed().ToString());
                        Debug.Log("is expired? " + info.isExpired().ToString());
                        Debug.Log("is cancelled? " + info.isCancelled());
                        Debug.Log("product is in free trial peroid? " + info.isFreeTrial());
                        Debug.Log("product is auto renewing? " + info.isAutoRenewing());
                        Debug.Log("subscription remaining valid time until next billing date is: " + info.getRemainingTime());
                        Debug.Log("is this product in introductory price period? " + info.isIntroductoryPricePeriod());
                        Debug.Log("the product introductory localized price is: " + info.getIntroductoryPrice());
                        Debug.Log("the product introductory price period is: " + info.getIntroductoryPricePeriod());
                        Debug.Log("the number of product introductory price period cycles is: " + info.getIntroductoryPricePeriodCycles());
                    }
                }
            }
        }

        // An active result only sets the flag and never calls ActivateSubscriptionMode; an
        // inactive one removes the costume, subject to the tutorial check inside
        // DeactivateSubscriptionMode.
        if (!subscriptionIsActive)
        {
            DeactivateSubscriptionMode();
        }
    }
    
    /// <summary>
    /// Decides whether SubscriptionManager can read a receipt: it parses the receipt JSON, requires
    /// the Store and Payload keys, and accepts App Store, Amazon and Mac receipts without further
    /// checks.
    /// </summary>
    private bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
	{
        var receipt_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
		if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload")) {
			Debug.Log("The product receipt does not contain enough information");
			return false;
		}
		var store = (string)receipt_wrapper ["Store"];
		var payload = (string)receipt_wrapper ["Payload"];
		
		if (payload != null) {
			switch (store) {
			// Google Play receipts need three nested JSON layers: a payload with a json field,
			// that json with developerPayload, and a developerPayload holding both the
			// is_free_trial and has_introductory_price_trial keys.
			case GooglePlay.Name:
				{
				var payload_wrapper = (Dictionary<string, object>) MiniJson.JsonDecode(payload);
					if (!payload_wrapper.ContainsKey("json")) {
						Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
						return false;
					}
					var original_json_payload_wrapper = (Dictionary<string, object>) MiniJson.JsonDecode((string)payload_wrapper["json"]);
					if (original_json_payload_wrapper == null || !original_json_payload_wrapper.ContainsKey("developerPayload")) {
						Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
						return false;
					}
					var developerPayloadJSON = (string)original_json_payload_wrapper["developerPayload"];
					var developerPayload_wrapper = (Dictionary<string, object>) MiniJson.JsonDecode(developerPayloadJSON);
					if (developerPayload_wrapper == null || !developerPayload_wrapper.ContainsKey("is_free_trial") || !developerPayload_wrapper.ContainsKey("has_introductory_price_trial")) {
						Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
						return false;
					}
					return true;
				}
			case AppleAppStore.Name:
			case AmazonApps.Name:
			case MacAppStore.Name:
				{
					return true;
				}
			// Any other store name, or a null payload, makes the receipt unusable.
			default:
				{ 
					return false;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Issues a new purchase request for the deferred product's id through BuyProductID, using
    /// whatever callbacks are stored at that moment.
    /// </summary>
    private void OnDeferred(Product item)
    {
        BuyProductID(item.definition.id);
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
    
    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Clearing both after any callback fires makes later purchases without callbacks fall back to
    /// the built-in grants in ProcessPurchase.
    /// </summary>
    private void ResetCallBack()
    {
        callbackAction = null;
        failCallbackAction = null;
    }

    /// <summary>
    /// Each Purchase method writes ObscuredPrefs first, then sets the purchased-something flag and
    /// the in-memory flag.
    /// </summary>
    public static void PurchaseFreeContinue()
    {
        ObscuredPrefs.SetBool("HasPurchasedFreeContinue", true);
        HasPurchasedSomething();
        instance.hasPurchasedFreeContinue = true;
    }

    /// <summary>
    /// Sets the purchased-something flag in prefs and in memory; the HasPlayerPurchasedSomething
    /// property is what reads it.
    /// </summary>
    public static void HasPurchasedSomething()
    {
        ObscuredPrefs.SetBool("HasPurchasedSomething", true);
        instance.hasPurchasedSomething = true;
    }

    /// <summary>
    /// The bundle sets its own flag and also grants unlimited mission, coin doubler and free
    /// continue, each of which sets the purchased-something flag again; every one of these writes
    /// stores true.
    /// </summary>
    public static void PurchaseSpecialBundleOffer()
    {
        ObscuredPrefs.SetBool("HasPurchasedSpecialBundleOffer", true);
        HasPurchasedSomething();
        instance.hasPurchasedSpecialBundleOffer = true;
        PurchaseUnlimitedMission();
		PurchaseCoinDoubler();
        PurchaseFreeContinue();
    }

    /// <summary>
    /// Not started gives false. Started and ended gives true only inside the dated window
    /// (remaining above zero, start at or below zero) with none of the four products owned. Started
    /// and not ended gives true when none of the four is owned. The window seconds come from Awake
    /// unless changed through the public setters, so they do not count down during a session.
    /// </summary>
    public static bool ShouldShowSpecialOfferBundle()
    {
        if (!instance.specialOfferHasStarted)
        {
            return false;
        }
        else if (instance.specialOfferHasStarted && instance.specialOfferSaleEnded)
        {
            if (instance.timeRemainingSpecialOfferInSeconds > 0 && instance.timeToSpecialOfferInSeconds <= 0)
            {
                if (!instance.hasPurchasedFreeContinue && !instance.hasPurchasedCoinDoubler && !instance.hasPurchasedUnlimitedMission && !instance.hasPurchasedSpecialBundleOffer)
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        // Reached when the offer has started but not ended, or when the window is open but a
        // product is owned; in the second case the !specialOfferSaleEnded term makes it return
        // false.
        if (!instance.hasPurchasedFreeContinue && !instance.hasPurchasedCoinDoubler && !instance.hasPurchasedUnlimitedMission && !instance.hasPurchasedSpecialBundleOffer && !instance.specialOfferSaleEnded)
        {
            return true;
        }
        return false;
    }

    public static void PurchaseUnlimitedMission()
    {
        ObscuredPrefs.SetBool("HasPurchasedUnlimitedMission", true);
        HasPurchasedSomething();
        instance.hasPurchasedUnlimitedMission = true;
    }

    public static void PurchaseCoinDoubler()
    {
        ObscuredPrefs.SetBool("HasPurchasedCoinDoubler", true);
        HasPurchasedSomething();
        instance.hasPurchasedCoinDoubler = true;
    }

    /// <summary>
    /// Called for every purchase and every restored transaction. It validates the receipt and then
    /// grants by product id: restore mode re-grants only the unlocks and the subscription, a
    /// success callback takes over granting entirely, and otherwise the built-in list applies. It
    /// always returns Complete, so the store treats the transaction as finished even when
    /// validation fails.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        var validPurchase = false; // Valid only when a validated receipt lists this product

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.identifier);

        try
        {
            // On Google Play, result will have a single product Id.
            // On Apple stores, receipts contain multiple products.
            IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
            string purchasedStoreId = args.purchasedProduct.definition.storeSpecificId;
            foreach (IPurchaseReceipt productReceipt in result)
            {
                // Matching by store-specific id matters on Apple, where one receipt can list
                // several products; only an entry equal to this purchase's id marks it valid.
                if (string.Equals(productReceipt.productID, purchasedStoreId, StringComparison.Ordinal))
                {
                    validPurchase = true;
                    break;
                }
            }
        }
        catch (IAPSecurityException)
        {
            validPurchase = false;
        }

        if (validPurchase == true)
        {
            // In the restore branch the coin and gem ids are not handled and no success callback
            // is invoked.
            if (isRestoring)
            {
                Debug.Log("is restoring in valid purchase");
                if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.freecontinue", StringComparison.Ordinal))
                {
                    // Restored unlocks go through GameManager's methods of the same names instead
                    // of Purchaser's own, and then set the purchased-something flag.
                    GameManager.PurchaseFreeContinue();
                    HasPurchasedSomething();
                }
                else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.coindoubler", StringComparison.Ordinal))
                {
                    GameManager.PurchaseCoinDoubler();
                    HasPurchasedSomething();
                }
                else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.unlimitedmission", StringComparison.Ordinal))
                {
                    GameManager.PurchaseUnlimitedMission();
                    HasPurchasedSomething();
                }
                else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.specialbundle", StringComparison.Ordinal))
                {
                    GameManager.PurchaseSpecialBundleOffer();
                    HasPurchasedSomething();
                }
                else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.royal", StringComparison.Ordinal))
                {
                    ActivateSubscriptionMode();
                }
            }
            else
            {
                // With a success callback the product id goes to the callback and the built-in
                // grants below are skipped, so the reward is applied only if the callback applies
                // it.
                if (callbackAction != null)
                {
                    callbackAction(args.purchasedProduct.definition.id);
                    ResetCallBack();
                }
                else
                {
                    if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.freecontinue", StringComparison.Ordinal))
                    {
                        GameManager.PurchaseFreeContinue();
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.coindoubler", StringComparison.Ordinal))
                    {
                        GameManager.PurchaseCoinDoubler();
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.unlimitedmission", StringComparison.Ordinal))
                    {
                        GameManager.PurchaseUnlimitedMission();
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.specialbundle", StringComparison.Ordinal))
                    {
                        GameManager.PurchaseSpecialBundleOffer();
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.royal", StringComparison.Ordinal))
                    {
                        ActivateSubscriptionMode();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.coins.tier1", StringComparison.Ordinal))
                    {
                        // The coin tiers grant 3000, 7000, 15000 and 90000 coins, and the burst
                        // animation is activated and played with the same amount.
                        GameManager.ExtraCoinExcludeThisGameCoin(3000);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.gameObject.SetActive(true);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.AnimateAmountWithScaleDown(3000, true, 0.15f, false);
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.coins.tier2", StringComparison.Ordinal))
                    {
                        GameManager.ExtraCoinExcludeThisGameCoin(7000);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.gameObject.SetActive(true);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.AnimateAmountWithScaleDown(7000, true, 0.15f, false);
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.coins.tier3", StringComparison.Ordinal))
                    {
                        GameManager.ExtraCoinExcludeThisGameCoin(15000);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.gameObject.SetActive(true);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.AnimateAmountWithScaleDown(15000, true, 0.15f, false);
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.coins.tier4", StringComparison.Ordinal))
                    {
                        GameManager.ExtraCoinExcludeThisGameCoin(90000);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.gameObject.SetActive(true);
                        GameManager.instance.canvasMgrInstance.coinBurstAnim.AnimateAmountWithScaleDown(90000, true, 0.15f, false);
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.gems.tier1", StringComparison.Ordinal))
                    {
                        // The gem tiers grant 200, 450 and 1500 gems, animated the same way
                        // through gemBurstAnim.
                        GameManager.ExtraGemWithGemBurst(200);
                        GameManager.instance.canvasMgrInstance.gemBurstAnim.gameObject.SetActive(true);
                        GameManager.instance.canvasMgrInstance.gemBurstAnim.AnimateAmountWithScaleDown(200, true, 0.15f, false);
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.gems.tier2", StringComparison.Ordinal))
                    {
                        GameManager.ExtraGemWithGemBurst(450);
                        GameManager.instance.canvasMgrInstance.gemBurstAnim.gameObject.SetActive(true);
                        GameManager.instance.canvasMgrInstance.gemBurstAnim.AnimateAmountWithScaleDown(450, true, 0.15f, false);
                        HasPurchasedSomething();
                    }
                    else if (string.Equals(args.purchasedProduct.definition.id, "com.kisekigames.sp.infinitepool.gems.tier3", StringComparison.Ordinal))
                    {
                        GameManager.ExtraGemWithGemBurst(1500);
                        GameManager.instance.canvasMgrInstance.gemBurstAnim.gameObject.SetActive(true);
                        GameManager.instance.canvasMgrInstance.gemBurstAnim.AnimateAmountWithScaleDown(1500, true, 0.15f, false);
                        HasPurchasedSomething();
                    }
                }
            }
        }
        else
        {
            // A failed validation is reported only to a fail callback; with none set, nothing is
            // granted and nothing is shown.
            if (failCallbackAction != null)
            {
                failCallbackAction("Invalid Purchase. Please try again");
                ResetCallBack();
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Points the singleton at this component on every focus change, whether focus was gained or
    /// lost.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        instance = this;
    }

    /// <summary>
    /// A store-reported failure passes the PurchaseFailureReason name, for example UserCancelled,
    /// to the fail callback and stops the system activity indicator.
    /// </summary>
    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
    {
        if (failCallbackAction != null)
        {
            failCallbackAction(failureReason.ToString());
            ResetCallBack();
        }
        StopActivityIndicator();
    }
    
    /// <summary>
    /// The gem sale is on when the first gem pack costs no more than the first coin pack; for
    /// example, 0.99 against 1.99 gives true and 2.99 against 1.99 gives false, while a -1 price
    /// from an uninitialized store forces false.
    /// </summary>
    private void UpdateGemPackSaleStatus()
    {
		decimal gemCost = instance.GetDecimalPriceForProductID ("com.kisekigames.sp.infinitepool.gems.tier1");
		decimal coinCost = instance.GetDecimalPriceForProductID ("com.kisekigames.sp.infinitepool.coins.tier1");
		if (gemCost < 0 || coinCost < 0) {
			gemPackSaleIsOn = false;
			return;
		} else {
			if (gemCost > coinCost) {
				gemPackSaleIsOn = false;
				return;
			} else {
				gemPackSaleIsOn = true;
			}
		}
    }

    /// <summary>
    /// Returns -1 as a not-ready marker after requesting initialization; otherwise returns the
    /// localized decimal price from the store metadata.
    /// </summary>
    private decimal GetDecimalPriceForProductID(string productID)
    {
        if (m_StoreController == null)
        {
            instance.InitializePurchasing();
            return (decimal)-1;
        }
        return m_StoreController.products.WithID(productID).metadata.localizedPrice;
    }
    
    /// <summary>
    /// Price text for display: an empty string while the store is not initialized, with
    /// initialization requested then, and otherwise the store's localized price string.
    /// </summary>
    public static string GetPriceForProductID(string productID)
    {
        if (m_StoreController == null)
        {
            instance.InitializePurchasing();
            return "";
        }

        return m_StoreController.products.WithID(productID).metadata.localizedPriceString;
    }
}
