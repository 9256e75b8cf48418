using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Text;

public class FreeGiftController : MonoBehaviour
{
	/// <summary>
	/// Base interval in seconds between gifts, shortened by
	/// GameManager.FasterCountdownForSpecialTable; e.g. 3600 with 0.25 gives 2700.
	/// </summary>
	public float freeGiftInEverySeconds;
	public Text countdownInfoText;

	/// <summary>
	/// Seconds left until the next gift; Update lowers it each frame and
	/// RegisterForLocalNotification schedules with it.
	/// </summary>
	public float timeRemainingInFloat;
	bool countingDown;
	string localisedDescription;
	/// <summary>
	/// Only while this is true does a press reset the timer.
	/// </summary>
	bool giftIsReady;

	public MyButton freeGiftButton;

	public GameObject countdownHolderObj;

	//use this rather than start since start might never be called if the gameobject is inactive
	//do not change to start or you will introduce a bug that the countdown t remaining wont show at the start
	public void UpdateTimeRemaining()
	{
		// With no saved key the gift is ready at once.
		if (PlayerPrefs.HasKey(CONSTANTS.LAST_FREE_GIFT))
		{
			countdownHolderObj.SetActive(true);

			countingDown = true; 
			giftIsReady = false;
			freeGiftButton.DisableButton();

			TimeSpan timeRemainingInTimeSpan = GetTimeRemaining();
			// Drops the milliseconds; e.g. 1 day 2h 3m 4s gives 86400+7200+180+4 = 93784.
			timeRemainingInFloat = (timeRemainingInTimeSpan.Days * 86400) + (timeRemainingInTimeSpan.Hours * 3600) + (timeRemainingInTimeSpan.Minutes * 60) + (timeRemainingInTimeSpan.Seconds );


			// The saved unlock time may already have passed, giving zero or a negative value.
			if(timeRemainingInFloat <= 0)
			{
				AnimateButton();
				giftIsReady = true;
				countingDown = false;
			}
		}
		else
		{
			giftIsReady = true;
			countingDown = false;
			AnimateButton();
		}
	}
	void UpdateLastFreeGiftTimeToNow() 
	{
		DateTime timeToSet = UnbiasedTime.Instance.Now();
		timeToSet = timeToSet.AddSeconds(freeGiftInEverySeconds * (1-GameManager.FasterCountdownForSpecialTable));
		// Saves when the next gift unlocks, not when this one was taken, as file-time ticks.
		PlayerPrefs.SetString(CONSTANTS.LAST_FREE_GIFT,timeToSet.ToFileTime().ToString());
		TimeSpan timeRemainingInTimeSpan = GetTimeRemaining();

		timeRemainingInFloat = (timeRemainingInTimeSpan.Days * 86400) + (timeRemainingInTimeSpan.Hours * 3600) + (timeRemainingInTimeSpan.Minutes * 60) + (timeRemainingInTimeSpan.Seconds );
	}

	void AnimateButton()
	{

		countdownHolderObj.SetActive(false);
		// Highlights only after the tutorial, in the exterior shop, and while the button has a
		// positive scale.
		if(GameManager.instance.firstTimeFlowManagerInstance.tutorialState == Tutorial.State.Completed && GameManager.CurrentState == GameManager.GameState.ExteriorShopState)
		{
			if(freeGiftButton.transform.localScale.x > 0f)
			{
				freeGiftButton.HightlightButton();
			}
		}
	}

	public float GetRemainingTimeToFreeGift()
	{
		return timeRemainingInFloat;
	}

	TimeSpan GetTimeRemaining()
	{
		//the difference between the last saved and the curernt time
		DateTime savedTime = DateTime.FromFileTime(Convert.ToInt64(PlayerPrefs.GetString(CONSTANTS.LAST_FREE_GIFT)));
		// Positive while the saved unlock time is still ahead.
		return savedTime - UnbiasedTime.Instance.Now();
	}

	public void OnPressCollectFreeGift()
	{
		SoundManager.PlayTapSFX();

		GameManager.MovePlayerToSpecialTable();
		if (giftIsReady) 
		{
			// The order matters: save the time, reload the countdown from it, then schedule the
			// notification with the fresh value.
			UpdateLastFreeGiftTimeToNow();
			UpdateTimeRemaining();
			RegisterForLocalNotification();
			//kill tween to animate "Ready!"
			countdownInfoText.transform.DOKill();

		}
	}

	public void RegisterForLocalNotification()
	{
		string title = "Infinite Pool";
		string message = "The Free Prize table is open for play!";

		GameManager.instance.localNotificationInstance.RegisterForLocalNotification(timeRemainingInFloat,title,message);
	}

	void Update()
	{
		if (countingDown && timeRemainingInFloat>0) 
		{
			// Unscaled time keeps pace with the clock even when Time.timeScale changes.
			timeRemainingInFloat -= Time.unscaledDeltaTime;

			countdownInfoText.text = GameSingleton.ConvertFloatToTime (timeRemainingInFloat);

			if(timeRemainingInFloat <= 0)
			{
				countingDown = false;
				giftIsReady = true;
				AnimateButton();
			}
		}	
	}
}
