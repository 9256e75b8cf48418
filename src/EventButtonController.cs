/*
 * Drives a countdown button for the live special event, showing either the time until it ends or
 * the time until it starts, and greying the button out while it waits to start.
 * UpdateTimeRemaining reads the event's state and seeds the local timers. Update then counts them
 * down independently of Time.timeScale and formats the text every frame. When the start timer
 * reaches zero, EventStarted copies the event's remaining time and re-enables the button, so the
 * end timer takes over. The button hides itself when the end timer runs out or when no event is
 * live or pending.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class EventButtonController : MonoBehaviour {

	public Text countdownInfoText;
	public float timeRemainingInSeconds;
	public float timeToEventInSeconds;
	public bool countingDown;
	public Image timerBackingImage;
	public Image[] buttonImageList;
	public Shadow[] buttonImageShadowList;
	Color buttonImageShadowColor;

	Shadow shadowImage;

	public Color buttonDisabledColor;
	Color buttonOriginalColor;
	Color shadowOriginalColor;

	Button myButton;

	Color activeColor;
	public Color inactiveTimerColor;

	SpecialEventController specialEventInstance;
	string countdownString;
	string countdownToEventString;

	void Awake(){
		activeColor = timerBackingImage.color;
		// The live event is fetched once here; UpdateTimeRemaining and EventStarted read its state
		// and timers through this cached reference.
		specialEventInstance = GameManager.instance.specialEventManagerInstance.GetLiveSpecialEvent();

		// The translations hold a literal backslash-n, and replacing it with a real newline splits
		// the text across two lines before it is used as a format pattern in Update.
		countdownString = LocalizationManager.GetTranslation("ENDS_IN_TIME_TWO_LINES").Replace("\\n","\n");
		countdownToEventString = LocalizationManager.GetTranslation("STARTS_IN_TIME_TWO_LINES").Replace("\\n","\n");
		myButton = GetComponent<Button>();
		buttonOriginalColor = myButton.image.color;
		shadowImage = GetComponent<Shadow>();
		shadowOriginalColor = shadowImage.effectColor;
		// The first shadow's colour becomes the active colour restored to every shadow in
		// buttonImageShadowList, which needs at least as many entries as buttonImageList.
		buttonImageShadowColor = buttonImageShadowList[0].effectColor;
	}

	void EventEnded(){
		countingDown = false;
		gameObject.SetActive(false);
	}

	void EventStarted(){
		timeRemainingInSeconds = specialEventInstance.timeRemainingInSeconds;
		SetEventButtonToActive(true);
	}


	/// <summary>
	/// Active restores the colours cached in Awake, inactive paints everything with the disabled
	/// colour or black, and interactable follows isActive either way.
	/// </summary>
	void SetEventButtonToActive(bool isActive){
		if(isActive){
			timerBackingImage.color = activeColor;
			myButton.image.color = buttonOriginalColor;
			for(int i = 0;i < buttonImageList.Length;i++){
				buttonImageList[i].color = Color.white;
				buttonImageShadowList[i].effectColor = buttonImageShadowColor;
			}
			shadowImage.effectColor = shadowOriginalColor;
		}else{
			timerBackingImage.color = inactiveTimerColor;
			myButton.image.color = buttonDisabledColor;
			for(int i = 0;i < buttonImageList.Length;i++){
				buttonImageList[i].color = Color.black;
				buttonImageShadowList[i].effectColor = Color.black;
			}
			shadowImage.effectColor = Color.black;
		}

		myButton.interactable = isActive;
	}

	public void UpdateTimeRemaining(){

		if(specialEventInstance.isEventActive){
			SetEventButtonToActive(true);
			countingDown = true;
			timeRemainingInSeconds = specialEventInstance.timeRemainingInSeconds;
			// An event already at or past its end hides the button at once instead of counting
			// down.
			if(timeRemainingInSeconds <= 0){
				EventEnded();
			}
		}else if(specialEventInstance.isEventInactiveAndCountingDown){
			countingDown = true;
			SetEventButtonToActive(false);
			timeToEventInSeconds = specialEventInstance.timeToEventInSeconds;
			if(timeToEventInSeconds <= 0){
				EventStarted();
			}
		}else{
			countingDown = false;
			gameObject.SetActive(false);
		}
	}

	void Update(){

		// The end timer has priority, so once EventStarted seeds it with, say, 3600 seconds, this
		// branch runs and the start timer is ignored.
		if(countingDown && timeRemainingInSeconds > 0){
			timeRemainingInSeconds -= Time.unscaledDeltaTime;
			countdownInfoText.text = string.Format(countdownString, GameSingleton.ConvertFloatToTime(timeRemainingInSeconds));
			if(timeRemainingInSeconds <=0 ){
				EventEnded();
			}
		}else if(countingDown && timeToEventInSeconds > 0){
			timeToEventInSeconds -= Time.unscaledDeltaTime;
			countdownInfoText.text = string.Format(countdownToEventString, GameSingleton.ConvertFloatToTime(timeToEventInSeconds));
			if(timeToEventInSeconds <=0 ){
				EventStarted();
			}
		}
	}
}
