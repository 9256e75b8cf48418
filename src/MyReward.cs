using System;
using I2.Loc;
using UnityEngine;

/// <summary>
/// One reward of a special event, reached when the event's progress gets to
/// progressRequiredToBeRewarded. EventPanelController pays it; ExecuteTheReward only marks it
/// given, and that mark is kept in PlayerPrefs so it is never given twice.
/// </summary>
public class MyReward : MonoBehaviour {

	[Serializable]
	public enum Type {
		Coin,
		Gem,
		Costume,
		Character
	}

	public Type rewardType;
	public int progressRequiredToBeRewarded;
	public int rewardAmount;
	/// <summary>
	/// A localization term; {0} is filled with rewardAmount.
	/// </summary>
	public string rewardDescription;

	/// <summary>
	/// Its place in the event's eventRewardList; both are set by the event.
	/// </summary>
	public int rewardIndex { get; set; }
	public string savedKey { get; set; }

	public bool isRewarded {
		get { return PlayerPrefs.GetInt(savedKey, 0) == 1; }
	}

	public string GetRewardDescription() {
		return string.Format(LocalizationManager.GetTranslation(rewardDescription), rewardAmount);
	}

	public void ExecuteTheReward() {
		PlayerPrefs.SetInt(savedKey, 1);
	}
}
