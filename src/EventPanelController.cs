/*
 * Drives a slide-in panel that shows the live special event's progress, countdown and reward
 * tiers, and can play a reward-claim sequence. Awake parks the panel two screen heights below its
 * laid-out position and hides the overlay. ShowEventPanel and ShowEventPanelToReward refresh the
 * contents and tween the panel back up, while HideMenuWithDelay and the end of the reward sequence
 * tween it down again. UpdateInfo seeds the end and start timers that Update then counts down in
 * unscaled time. The reward path chains tweens: scroll and fill to the reward's progress fraction,
 * pulse the reward entry, slide out, then grant the reward by its type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class EventPanelController : MonoBehaviour {

	float originalDetailMenuPosY;

	public CanvasGroup overlayImageCG;

	public Text countdownText;
	public Image progressImage;
	public Text progressText;

	public GameObject[] rewardObjList;
	public Text[] rewardTextList;
	public Text[] progressTextList;

	string progressString;
	string countdownString;
	string countdownToEventString;

	float timeRemainingInSeconds;
	float timeToEventInSeconds;
	bool countingDown;

	SpecialEventController activeSpecialEvent;

	public ScrollRect scrollRect;
	public string measurementDescription;

	void Awake(){
		overlayImageCG.alpha = 0;
		progressString = LocalizationManager.GetTranslation(measurementDescription);

		countdownString = LocalizationManager.GetTranslation("Ends in {time}");
		countdownToEventString = LocalizationManager.GetTranslation("Starts in {time}");

		originalDetailMenuPosY = GetComponent<RectTransform>().anchoredPosition.y;
		Vector2 newPos = GetComponent<RectTransform>().anchoredPosition;
		// For example, a panel laid out at y = 0 on a 1920-pixel-high screen starts at y = -3840,
		// off screen until a show tween returns it to originalDetailMenuPosY.
		newPos.y = originalDetailMenuPosY - (Screen.height * 2);
		GetComponent<RectTransform>().anchoredPosition = newPos;
	
	}

	public void UpdateProgressImage(){

		// The event is looked up lazily so this can run before UpdateInfo has cached it.
		if (activeSpecialEvent == null) {
			activeSpecialEvent = GameManager.instance.specialEventManagerInstance.GetLiveSpecialEvent ();
		}
		float progress = activeSpecialEvent.progressAmount;
		float maxProgress = activeSpecialEvent.GetMaxRequirementAmount ();
		// The fill is the fraction of the largest requirement reached, so 250 of 1000 gives 0.25;
		// Image clamps the value to the 0–1 range.
		progressImage.fillAmount = progress / maxProgress;
	}

	public void UpdateInfo(){

		activeSpecialEvent = GameManager.instance.specialEventManagerInstance.GetLiveSpecialEvent();

		//update progress text
		int progress = activeSpecialEvent.progressAmount;
		// progressString is the translated measurementDescription, used as a format pattern with
		// the progress count inserted.
		progressText.text = string.Format(progressString,"" + progress);

		//update countdown text
		if(activeSpecialEvent.isEventActive){
			countingDown = true;
			timeRemainingInSeconds = activeSpecialEvent.timeRemainingInSeconds;
			if(timeRemainingInSeconds <= 0){
				EventEnded();
			}
		}else if(activeSpecialEvent.isEventInactiveAndCountingDown){
			countingDown = true;
			timeToEventInSeconds = activeSpecialEvent.timeToEventInSeconds;
			if(timeToEventInSeconds <= 0){
				EventStarted();
			}
		}else{
			// With no live or pending event, the countdown stops and the text keeps its last value
			// while the panel stays open.
			countingDown = false;
		}



		//update texts on event rewards
		for(int i = 0;i < progressTextList.Length;i++){
			progressTextList[i].text = activeSpecialEvent.eventRewardList[i].progressRequiredToBeRewarded.ToString();
		}
		for(int i = 0;i < rewardTextList.Length;i++){
			rewardTextList[i].text = activeSpecialEvent.eventRewardList[i].GetRewardDescription();
		}
	}

	void EventEnded(){
		countingDown = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only the end timer is seeded here; because it is now above zero, Update's first branch takes
	/// over on the next frame.
	/// </summary>
	void EventStarted(){
		timeRemainingInSeconds = activeSpecialEvent.timeRemainingInSeconds;
	}
		

	public void OnPressBackButton(){
		SoundManager.PlayCancelSFX();
		GameManager.instance.canvasMgrInstance.HideEventPanel();

	}

	/// <summary>
	/// The slide starts after 0.15 seconds, the overlay fades in as movement begins, and OutBack
	/// overshoots slightly before settling.
	/// </summary>
	public void ShowEventPanel(){
		UpdateInfo();
		UpdateProgressImage();
		GetComponent<RectTransform>()
			.DOAnchorPosY(originalDetailMenuPosY, 0.25f, false)
			.SetEase(Ease.OutBack)
			.SetDelay(0.15f)
			.OnStart(()=>{
				overlayImageCG.DOFade(1,0.1f);
			})
			;
	}

	public void ShowEventPanelToReward(MyReward eventReward){
		activeSpecialEvent = GameManager.instance.specialEventManagerInstance.GetLiveSpecialEvent();
		float maxProgress = activeSpecialEvent.GetMaxRequirementAmount ();
		// For example, a reward needing 300 of a 1000 maximum gives 0.3, which is used both as the
		// scroll position and as the target fill of the progress bar.
		float progress = eventReward.progressRequiredToBeRewarded / maxProgress;
		int index = eventReward.rewardIndex;

		Debug.Log("index to reward is " + index);

		// Because 0 is the bottom of a vertical scroll, rewards with lower requirements scroll
		// toward the bottom of the list.
		scrollRect.verticalNormalizedPosition = progress;
		UpdateInfo();
		GetComponent<RectTransform>()
			.DOAnchorPosY(originalDetailMenuPosY, 0.25f, false)
			.SetEase(Ease.OutBack)
			.SetDelay(0.15f)
			.OnStart(()=>{
				overlayImageCG.DOFade(1,0.1f);
			})
			.OnComplete(()=>{
				// Once the panel arrives, the reward entry grows, the bar fills to the reward
				// fraction after 1 second, the entry shrinks, and the panel slides away after 0.5
				// seconds.
				rewardObjList[index].transform.DOScale(Vector3.one * 1.5f,0.35f).SetEase(Ease.OutBack);
				progressImage.DOFillAmount(progress, 0.5f).SetDelay(1).OnComplete(()=>{
					rewardObjList[index].transform.DOScale(Vector3.one,0.25f).SetEase(Ease.InBack);
					Vector2 currentPos = GetComponent<RectTransform>().anchoredPosition;
					GetComponent<RectTransform>()
						.DOAnchorPosY(currentPos.y - (Screen.height * 2), 0.2f, false)
						.SetDelay(0.5f)
						.SetEase(Ease.InBack)
						.OnStart(()=>{
							overlayImageCG.DOFade(0,0.1f);
						})
						.OnComplete(()=>{
							// The reward is granted only after the panel leaves the screen. Coin
							// and gem rewards also schedule CheckEvent two seconds later. Costume
							// and character rewards read their payload from a component on the
							// reward object.
							switch(eventReward.rewardType){
							case MyReward.Type.Coin:
								GameManager.ExtraCoinWithCoinBurst(eventReward.rewardAmount);
								Invoke("CheckEvent",2);
								break;
							case MyReward.Type.Gem:
								GameManager.ExtraGemWithGemBurst(eventReward.rewardAmount);
								Invoke("CheckEvent",2);
								break;
							case MyReward.Type.Costume:
								GameManager.UnlockCostumeForEventReward(eventReward.GetComponent<RewardHat>().costumeInfoToReward);
								break;
							case MyReward.Type.Character:
								GameManager.UnlockCharacter(eventReward.GetComponent<RewardCharacter>().characterInfoToReward);
								break;
							}
						});
				});
			});
	}

	/// <summary>
	/// Invoke calls this by its string name, so renaming it silently breaks the delayed calls.
	/// </summary>
	void CheckEvent(){
		GameManager.CheckEvent();
	}

	/// <summary>
	/// The panel drops two screen heights from wherever it currently sits, then deactivates once it
	/// is off screen.
	/// </summary>
	public void HideMenuWithDelay(float delay){
		Vector2 currentPos = GetComponent<RectTransform>().anchoredPosition;
		GetComponent<RectTransform>()
			.DOAnchorPosY(currentPos.y - (Screen.height * 2), 0.2f, false)
			.SetDelay(delay)
			.SetEase(Ease.InBack)
			.OnStart(()=>{
				overlayImageCG.DOFade(0,0.1f);
			})
			.OnComplete(()=>{
				gameObject.SetActive(false);
			});
	}


	/// <summary>
	/// The end timer is counted before the start timer, both in unscaled time, and the end timer
	/// reaching zero deactivates the panel.
	/// </summary>
	void Update(){

		if(countingDown && timeRemainingInSeconds > 0){
			timeRemainingInSeconds -= Time.unscaledDeltaTime;
			countdownText.text = string.Format(countdownString, GameSingleton.ConvertFloatToTime(timeRemainingInSeconds));
			if(timeRemainingInSeconds <=0 ){
				EventEnded();
			}
		}else if(countingDown && timeToEventInSeconds > 0){
			timeToEventInSeconds -= Time.unscaledDeltaTime;
			countdownText.text = string.Format(countdownToEventString, GameSingleton.ConvertFloatToTime(timeToEventInSeconds));
			if(timeToEventInSeconds <=0 ){
				EventStarted();
			}
		}
	}
}
