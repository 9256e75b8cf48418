/*
 * Shows a special-offer countdown on a marketplace button. UpdateTimeRemaining checks the sale
 * state, turns the ribbon, badge and highlight on or off, and loads the remaining time. Update
 * then ticks that time down and calls SaleEnded at zero. RegisterForLocalNotification reads the
 * same remaining time, so it should follow UpdateTimeRemaining.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MarketplaceButtonController : MonoBehaviour {

    public Text countdownInfoText;
    public GameObject notificationObject;
    public float timeRemainingInSeconds;
    /// <summary>
    /// Only UpdateTimeRemaining sets this true, so Update counts nothing until it has run.
    /// </summary>
    private bool countingDown = false;
    public GameObject timerRibbonObject;
    private Animator myAnimator;


    void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }

    private void SaleEnded()
    {
        countingDown = false;
        notificationObject.SetActive(false);
        timerRibbonObject.SetActive(false);

        // The Animator parameter is set only while the object is active in the hierarchy.
        if(gameObject.activeInHierarchy)
        {
            myAnimator.SetBool("isHighlighted", false);
        }

        Purchaser.EndSpecialOfferSale();
    }

    public void UpdateTimeRemaining()
    {
        if (Purchaser.ShouldShowSpecialOfferBundle())
        {
            countingDown = true;
            timerRibbonObject.SetActive(true);
            notificationObject.SetActive(true);

            if(gameObject.activeInHierarchy)
            {
                myAnimator.SetBool("isHighlighted", true);
            }

            // Sale time remaining
            TimeSpan timeSpanTimeRemaining = Purchaser.GetSaleTimeRemaining();
            // Milliseconds are dropped. Example: 1 day, 2 h, 3 min and 4 s gives 86400 + 7200 +
            // 180 + 4 = 93784.
            timeRemainingInSeconds = timeSpanTimeRemaining.Days * 86400;  
            timeRemainingInSeconds += timeSpanTimeRemaining.Hours * 3600;
            timeRemainingInSeconds += timeSpanTimeRemaining.Minutes * 60;
            timeRemainingInSeconds += timeSpanTimeRemaining.Seconds;

            if (timeRemainingInSeconds <= 0)
            {
                SaleEnded();
            }
        }
        else if (Purchaser.GemPackSaleIsOn)
        {
            // A gem pack sale shows only the badge, leaving countingDown and the ribbon as they
            // were.
            notificationObject.SetActive(true);
        }
        else
        {
            countingDown = false;
            if (gameObject.activeInHierarchy)
            {
                myAnimator.SetBool("isHighlighted", false);
            }
            notificationObject.SetActive(false);
            timerRibbonObject.SetActive(false);
        }
    }

    public void RegisterForLocalNotification()
    {
        // No point if time remaining is less than 60 minutes. That registers local notification for 1 hour reduced time remaining
        if (timeRemainingInSeconds < 3600)
        {
            return;
        }
            

        string title = "Infinite Pool";
        string message = "The Special Bundle Offer is ending soon. Don't miss out!";
        // Example: 7200 s left schedules the reminder 3600 s from now, one hour before the sale
        // ends.
        GameManager.instance.localNotificationInstance.RegisterForLocalNotification(timeRemainingInSeconds - 3600, title, message);
    }


    void Update()
    {
        if (countingDown)
        {
            if (timeRemainingInSeconds > 0)
            {
                // Unscaled time keeps the countdown running at real speed whatever Time.timeScale
                // is.
                timeRemainingInSeconds -= Time.unscaledDeltaTime;

                // Display remaining time
                countdownInfoText.text = GameSingleton.ConvertFloatToTime(timeRemainingInSeconds);

                // Sale ended
                if (timeRemainingInSeconds <= 0)
                {
                    SaleEnded();
                }
            }
        }
    }
}
