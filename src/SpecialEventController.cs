using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One special event: it counts down to startDate, runs until endDate, and while it runs each
/// progressEventName event raises progressAmount, which is kept in PlayerPrefs.
/// </summary>
public class SpecialEventController : MonoBehaviour {

	public SpecialEvent.Type specialEvent;
	/// <summary>
	/// Picks the event's panel, button and table text in CanvasManager's lists.
	/// </summary>
	public int specialEventIndex;

	/// <summary>
	/// Local times as "yyyy-MM-dd HH:mm:ss".
	/// </summary>
	public string startDate;
	public string endDate;

	/// <summary>
	/// The sunk-ball event that counts (one of CONSTANTS.S_E_*); empty for an event without tables.
	/// </summary>
	public string progressEventName;
	public TableDifficulty[] tableDifficultyList;

	/// <summary>
	/// Sorted by progressRequiredToBeRewarded in Awake.
	/// </summary>
	public MyReward[] eventRewardList;

	public int progressAmount;

	string ProgressKey {
		get { return "SpecialEventProgress" + specialEvent; }
	}

	public bool isEventActive {
		get { return timeToEventInSeconds <= 0 && timeRemainingInSeconds > 0; }
	}

	public bool isEventInactiveAndCountingDown {
		get { return timeToEventInSeconds > 0; }
	}

	public float timeRemainingInSeconds {
		get { return SecondsFromNowTo(endDate); }
	}

	public float timeToEventInSeconds {
		get { return SecondsFromNowTo(startDate); }
	}

	float SecondsFromNowTo(string date) {
		DateTime time = DateTime.Parse(date, CultureInfo.InvariantCulture);
		return (float)(time - UnbiasedTime.Instance.Now()).TotalSeconds;
	}

	void Awake() {
		progressAmount = PlayerPrefs.GetInt(ProgressKey, 0);

		Array.Sort(eventRewardList, (a, b) => a.progressRequiredToBeRewarded.CompareTo(b.progressRequiredToBeRewarded));
		for (int i = 0; i < eventRewardList.Length; i++) {
			eventRewardList[i].rewardIndex = i;
			eventRewardList[i].savedKey = "SpecialEventReward" + specialEvent + i;
		}
	}

	void Start() {
		if (!string.IsNullOrEmpty(progressEventName)) {
			EventManager.StartListening(progressEventName, IncreaseProgress);
		}
	}

	void OnDestroy() {
		if (!string.IsNullOrEmpty(progressEventName)) {
			EventManager.StopListening(progressEventName, IncreaseProgress);
		}
	}

	/// <summary>
	/// A ball sunk before the start or after the end does not count.
	/// </summary>
	void IncreaseProgress() {
		if (!isEventActive) return;
		progressAmount++;
		PlayerPrefs.SetInt(ProgressKey, progressAmount);
	}

	public int GetMaxRequirementAmount() {
		return eventRewardList[eventRewardList.Length - 1].progressRequiredToBeRewarded;
	}
}
