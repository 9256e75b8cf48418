/*
 * Runs a continue panel that slides in after a 1 s delay and shows a countdown, which taps
 * shorten. It offers continuing through a rewarded ad, paying gems, or for free if that was
 * purchased. A timeout or rejection calls GameManager.RejectOrContinueCountdownFinish, and each
 * successful path calls GameManager.SuccessContinue. Two flags gate the countdown: timeIsUp ends
 * it, while shouldStopCountDown pauses it during ads and payment and is cleared again by the ad
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using DG.Tweening;
using System.Collections.Generic;

public class ContinueMenuController : MonoBehaviour {

    public AudioClip continueTickingSFX;
    public Image overlay;
    public Text subtitleText;
    public Text countdownText;
    public Text continueCostText;
    public float maxCountdown = 8f;
    private float timer;
    public GameObject[] continueButtonList;
    public int[] extraLifeAmount;
    public FeedbackController feedbackInstance;
    float hideYPos = 1000;
    bool timeIsUp;
    bool shouldStopCountDown;
    public int baseGemCost;
    private int gemCost;
    Vector2 originalPos;

    public RectTransform rectTransform;
    string titleString;

    public AdLoadingController adLoadingInstance;

    void Awake ()
    {
        // Stores the designed position and moves the panel 1000 units down, so AnimateMenuIn
        // slides it back. The translated title keeps a {0} placeholder that is filled later with
        // the shot count.
        originalPos = rectTransform.anchoredPosition;
        rectTransform.anchoredPosition = new Vector2(originalPos.x, originalPos.y - hideYPos);
        titleString = I2.Loc.LocalizationManager.GetTranslation("{0} SHOTS");
    }

    void OnEnable ()
    {
        // Both flags start true, so nothing counts down until AnimateMenuIn clears them.
        timeIsUp = true;
        shouldStopCountDown = true;
    }

    void OnDisable()
    {
    }

    void ShowFeedback ()
    {
        feedbackInstance.AnimateFeedbackText(I2.Loc.LocalizationManager.GetTranslation("Ads not ready. Please try again."));
    }

    void Update()
    {
        // Any touch over a UI element returns before the timer decrement, so the countdown freezes
        // while a finger rests on a button.
        if (Input.touchCount > 0)
        {
            // Check for UI
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = Input.GetTouch(0).position;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

            if (results.Count > 0)
            {
                return;
            }
        }

        if (!timeIsUp && !shouldStopCountDown)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // A mouse release skips ahead. With a timer of 5.4, Ceil(4.4) = 5, so 5 shows this
                // frame, the deltaTime subtraction takes it just under 5, and 4 shows from the
                // next frame.
                timer = Mathf.Ceil(timer-1);
            }
            // The cast truncates, so 7.9 displays as 7, and the first frame of an 8 s countdown
            // displays 8.
            countdownText.text = ((int) timer).ToString();
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                // timeIsUp is set before the GameManager call, so the timeout fires only once.
                timeIsUp = true;
                GameManager.RejectOrContinueCountdownFinish();
            }
        }
    }

    public void OnPressRejectButton()
    {
        SoundManager.PlayTapSFX();
        GameManager.RejectOrContinueCountdownFinish();
    }
        
    /// <summary>
    /// Sets the layer on the object and on every descendant, depth-first.
    /// </summary>
    static void SetLayerOnAllRecursive (GameObject obj, int layer)
    {
        obj.layer = layer;

        foreach (Transform child in obj.transform)
            SetLayerOnAllRecursive(child.gameObject, layer);
    }

    public void AnimateMenuOutForRestart(bool shouldRestart)
    {
        // The pause is set first so no timeout can fire during the 0.25 s exit. The object is
        // disabled only when the slide finishes, and the restart, if requested, runs after that.
        shouldStopCountDown = true;
        overlay.DOFade(0, 0.25f);
        rectTransform.DOAnchorPos(new Vector2(originalPos.x, originalPos.y - hideYPos), 0.25f).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            gameObject.SetActive(false);

            if (shouldRestart)
            {
                GameManager.RestartGame();
            }
        });
    }

    public void AnimateMenuIn()
    {
        // All countdown state is reset in the fade's OnStart, after the 1 s delay, so the
        // countdown begins as the panel arrives.
        overlay.DOFade(0.627f, 0.2f).SetDelay(1).OnStart(delegate () {
            
            timer = maxCountdown;
            timeIsUp = false;
            shouldStopCountDown = false;
            // ContinueAmount 1 (or less) uses extraLifeAmount[0], 2 uses [1], and 3 or more use
            // [2], so the array needs at least three entries.
            int tempContinueAmount = Mathf.Clamp(GameManager.ContinueAmount-1, 0, 2);
            subtitleText.text = string.Format(titleString, extraLifeAmount[tempContinueAmount]);
            GameManager.ExtraLifeForContinue = extraLifeAmount[tempContinueAmount];
            // The cost grows linearly: with baseGemCost 10, the third continue costs 30.
            gemCost = baseGemCost * GameManager.ContinueAmount;
            continueCostText.text = gemCost.ToString();

            // Buttons 0 and 1 show only without the free-continue purchase, and button 2 only with
            // it, so the order of continueButtonList must follow that split.
            continueButtonList[0].SetActive(!Purchaser.HasPurchasedFreeContinue);
            continueButtonList[1].SetActive(!Purchaser.HasPurchasedFreeContinue);
            continueButtonList[2].SetActive(Purchaser.HasPurchasedFreeContinue);
        });
        rectTransform.DOAnchorPos(originalPos, 0.25f).SetEase(Ease.OutBack).SetDelay(1);
    }

    void ShowRewardedVideo() 
    {
        // Starts the ad with success and failure callbacks, then logs an analytics event named by
        // the continue count, for example "WatchAdsToContinue2" for the second continue.
        Yodo1SdkManager.ShowRewardedVideoWithCallBack(SuccessToContinue, FailToContinue);
        string eventName = "WatchAdsToContinue" + GameManager.ContinueAmount.ToString();

        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
            { "totalGem", GameManager.Gem },
            { "thisGameCoins", GameManager.Coin },
            { "continueAmount", GameManager.ContinueAmount }
        });
    }

    public void OnPressWatchAdsToContinue()
    {
        SoundManager.PlayTapSFX();
        // The countdown pauses before the readiness check so ad or loading time cannot run out the
        // timer. If no ad is ready, a fetch is requested and the loading screen receives
        // ShowRewardedVideo and ShowAdsNotReady as its two callbacks.
        shouldStopCountDown = true;
        if (Yodo1SdkManager.IsAdReady())
        {
            ShowRewardedVideo();
        }
        else
        {
            Yodo1SdkManager.FetchIncentivizeAds();
            adLoadingInstance.gameObject.SetActive(true);
            adLoadingInstance.ActivateLoadingScreen(ShowRewardedVideo, ShowAdsNotReady);
        }
    }

    private void ShowAdsNotReady()
    {
        feedbackInstance.AnimateFeedbackText(I2.Loc.LocalizationManager.GetTranslation("Ads not ready. Please try again."));
    }

    public void OnPressFreeToContinue()
    {
        SoundManager.PlayTapSFX();
        GameManager.SuccessContinue();
    }

    void SuccessToContinue()
    {
        // Both ad callbacks clear the pause flag and hide the loading screen before handing
        // control to GameManager.
        shouldStopCountDown = false;
        adLoadingInstance.gameObject.SetActive(false);
        GameManager.SuccessContinue();
    }

    void FailToContinue()
    {
        shouldStopCountDown = false;
        adLoadingInstance.gameObject.SetActive(false);
        // A failed ad counts as declining: it ends the offer instead of resuming the countdown.
        GameManager.RejectOrContinueCountdownFinish();
    }

    public void OnPressPayCoinToContinue()
    {
        SoundManager.PlayTapSFX();
        shouldStopCountDown = true;
        // The bool result of ReduceGemBy decides the branch: true logs the event and continues,
        // and false only shows the feedback text.
        if (GameManager.ReduceGemBy(gemCost))
        {
            string eventName = "PayGemContinue" + GameManager.ContinueAmount.ToString();

            Analytics.CustomEvent(eventName, new Dictionary<string, object>
            {
                { "thisGameGem", GameManager.Gem },
                { "continueAmount", GameManager.ContinueAmount }
            });
            GameManager.SuccessContinue();
        }
        else
        {
            feedbackInstance.AnimateFeedbackText(I2.Loc.LocalizationManager.GetTranslation("Not enough gems"));
        }
    }

}
