using UnityEngine;

/// <summary>
/// The scene's special events. Rewards are handed out one at a time: GameManager.CheckEvent
/// shows the next one, and its ExecuteTheReward marks it given before the next is fetched.
/// </summary>
public class SpecialEventManager : MonoBehaviour {

	public SpecialEventController[] specialEventList;

	/// <summary>
	/// The running event, else the first one still counting down to its start, else null.
	/// </summary>
	public SpecialEventController GetLiveSpecialEvent() {
		for (int i = 0; i < specialEventList.Length; i++) {
			if (specialEventList[i].isEventActive) return specialEventList[i];
		}
		for (int i = 0; i < specialEventList.Length; i++) {
			if (specialEventList[i].isEventInactiveAndCountingDown) return specialEventList[i];
		}
		return null;
	}

	/// <summary>
	/// The running event that puts its tables on the course, or null.
	/// </summary>
	public SpecialEventController GetActiveTableSpecialEvent() {
		for (int i = 0; i < specialEventList.Length; i++) {
			if (specialEventList[i].isEventActive && specialEventList[i].tableDifficultyList.Length > 0) return specialEventList[i];
		}
		return null;
	}

	public TableDifficulty[] GetSpecialEventTableDifficulty() {
		SpecialEventController tableEvent = GetActiveTableSpecialEvent();
		return tableEvent == null ? null : tableEvent.tableDifficultyList;
	}

	public bool CheckShouldReward() {
		return GetTheNextRewardToExecute() != null;
	}

	/// <summary>
	/// The lowest reward of the live event that its progress has reached and that was not given yet.
	/// </summary>
	public MyReward GetTheNextRewardToExecute() {
		SpecialEventController liveEvent = GetLiveSpecialEvent();
		if (liveEvent == null) return null;
		for (int i = 0; i < liveEvent.eventRewardList.Length; i++) {
			MyReward reward = liveEvent.eventRewardList[i];
			if (!reward.isRewarded && liveEvent.progressAmount >= reward.progressRequiredToBeRewarded) return reward;
		}
		return null;
	}

	/// <summary>
	/// Tells the player when an event that is counting down starts.
	/// </summary>
	public void RegisterForLocalNotification() {
		SpecialEventController liveEvent = GetLiveSpecialEvent();
		if (liveEvent == null || !liveEvent.isEventInactiveAndCountingDown) return;
		GameManager.instance.localNotificationInstance.RegisterForLocalNotification(liveEvent.timeToEventInSeconds, "Infinite Pool", "A special event has started. Let's go!");
	}
}
