using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene's missions and the slots that show them. A slot keeps its mission (saved by
/// name) until the mission is completed and paid after a run; the slot then counts down in real
/// time before it gets a new one. The tutorial missions are given first, in order.
/// </summary>
public class MissionManager : MonoBehaviour
{
	#region Var
	public MissionPlaceholder[] missionPlaceholderList;
	public Mission[] tutorialMissionList;
	public Mission[] missionList;

	public float newMissionInEverySeconds = 600f;

	public RectTransform missionBannerRT;
	public float yHidePos = 300f;
	public float yShowPos = -10f;

	public CanvasGroup progressCG;
	public Text progressText;
	public Text missionTimerText;

	private Mission[] activeMissionList;
	private DateTime[] newMissionTime;
	private bool isMissionEnabled = true;
	private bool isCountingDown = true;
	private bool isTimerOn;
	private float missionTimeRemaining;
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// Loads the slots before GameManager.Start asks about them; a mission's own setup may need
	/// GameManager and CostumeManager awake first.
	/// </summary>
	private void Awake()
	{
		activeMissionList = new Mission[missionPlaceholderList.Length];
		newMissionTime = new DateTime[missionPlaceholderList.Length];

		// Only the missions in a slot are active, so only they run Start and Update.
		foreach (Mission mission in tutorialMissionList.Concat(missionList))
			mission.gameObject.SetActive(false);

		for (int i = 0; i < activeMissionList.Length; i++)
		{
			newMissionTime[i] = DateTime.FromFileTime(Convert.ToInt64(PlayerPrefs.GetString("NewMissionTime" + i, "0")));

			string missionName = PlayerPrefs.GetString("MissionSlot" + i, "");
			Mission mission = tutorialMissionList.Concat(missionList).FirstOrDefault(m => m.name == missionName);
			if (mission != null)
				SetMissionToSlot(i, mission);
		}
		GiveNewMissionsIfReady();

		missionBannerRT.anchoredPosition = new Vector2(missionBannerRT.anchoredPosition.x, yHidePos);
		progressCG.alpha = 0f;
		missionTimerText.gameObject.SetActive(false);

		// The abilities announce a raised reward, so the slots show it at once.
		EventManager.StartListening(CONSTANTS.A_EXTRA_MISSION_REWARD, UpdatePlaceholders);
		EventManager.StartListening(CONSTANTS.A_EXTRA_MISSION_GEM, UpdatePlaceholders);
		LocalizationManager.OnLocalizeEvent += UpdatePlaceholders;
	}

	private void Start()
	{
		UpdatePlaceholders();
	}

	private void OnDestroy()
	{
		LocalizationManager.OnLocalizeEvent -= UpdatePlaceholders;
	}

	private void Update()
	{
		// The timed mission's clock runs only while the ball is in play.
		if (isTimerOn && GameManager.CurrentState == GameManager.GameState.PlayState)
		{
			missionTimeRemaining -= Time.deltaTime;
			missionTimerText.text = GameSingleton.ConvertFloatToTime(Mathf.Max(missionTimeRemaining, 0f));

			if (missionTimeRemaining <= 0f)
			{
				DisableTimer();
				EventManager.TriggerEvent(CONSTANTS.M_TIMER_END);
			}
		}

		for (int i = 0; i < activeMissionList.Length; i++)
		{
			if (activeMissionList[i] == null)
				UpdateCountdownText(i);
		}

		if (isCountingDown)
			GiveNewMissionsIfReady();
	}
	#endregion

	#region Slots
	private void SetMissionToSlot(int index, Mission mission)
	{
		activeMissionList[index] = mission;
		PlayerPrefs.SetString("MissionSlot" + index, mission.name);
		mission.SetUp(this, missionPlaceholderList[index].missionDescriptionText);

		if (isMissionEnabled && !mission.isCompleted)
			mission.StartListening();
	}

	private void GiveNewMissionsIfReady()
	{
		for (int i = 0; i < activeMissionList.Length; i++)
		{
			if (activeMissionList[i] == null && GetTimeRemaining(i) <= 0f)
			{
				Mission mission = PickNewMission();
				if (mission != null)
				{
					SetMissionToSlot(i, mission);
					UpdatePlaceholders();
				}
			}
		}
	}

	/// <summary>
	/// The tutorial missions given so far are those paid plus those in a slot, so the next one is
	/// found by counting. Once they are all paid, any mission not already in a slot, at random.
	/// </summary>
	private Mission PickNewMission()
	{
		int tutorialIndex = PlayerPrefs.GetInt(CONSTANTS.TUTORIAL_MISSION_PROGRESS, 0) + activeMissionList.Count(m => tutorialMissionList.Contains(m));
		if (tutorialIndex < tutorialMissionList.Length)
			return tutorialMissionList[tutorialIndex];
		if (!IsMissionTutorialCompleted())
			return null;

		List<Mission> freeMissionList = missionList.Where(m => !activeMissionList.Contains(m)).ToList();
		return freeMissionList.Count > 0 ? freeMissionList[UnityEngine.Random.Range(0, freeMissionList.Count)] : null;
	}

	private float GetTimeRemaining(int index)
	{
		return (float)(newMissionTime[index] - UnbiasedTime.Instance.Now()).TotalSeconds;
	}

	private int GetRewardAmount(Mission mission)
	{
		// The ability bonus is a fraction of the reward: 0.25 adds a quarter.
		float extra = mission.rewardType == Mission.RewardType.Coin ? GameManager.ExtraMissionCoins : GameManager.ExtraMissionGems;
		return mission.rewardAmount + Mathf.RoundToInt(mission.rewardAmount * extra);
	}
	#endregion

	#region Placeholder UI
	public void UpdatePlaceholders()
	{
		for (int i = 0; i < activeMissionList.Length; i++)
		{
			MissionPlaceholder placeholder = missionPlaceholderList[i];
			Mission mission = activeMissionList[i];

			// One reward object per reward type, in the order of Mission.RewardType.
			for (int r = 0; r < placeholder.rewardObject.Length; r++)
			{
				bool isThisReward = mission != null && r == (int)mission.rewardType;
				placeholder.rewardObject[r].SetActive(isThisReward);
				placeholder.rewardDescription[r].text = isThisReward ? GetRewardAmount(mission).ToString() : "";
			}

			if (mission == null)
			{
				placeholder.progressImage.fillAmount = 0f;
				placeholder.missionCountText.text = "";
				UpdateCountdownText(i);
				continue;
			}

			mission.UpdateDescription();
			placeholder.progressImage.fillAmount = Mathf.Clamp01((float)mission.progressAmount / mission.successAmount);
			placeholder.progressImage.color = placeholder.progressColor[mission.isCompleted ? 1 : 0];
			placeholder.missionCountText.text = mission.isCompleted ? LocalizationManager.GetTranslation("Completed") : mission.progressAmount + "/" + mission.successAmount;
		}
	}

	private void UpdateCountdownText(int index)
	{
		missionPlaceholderList[index].missionDescriptionText.text = string.Format(LocalizationManager.GetTranslation("New mission in {0}"), GameSingleton.ConvertFloatToTime(Mathf.Max(GetTimeRemaining(index), 0f)));
	}

	public void UpdateMissionProgress(string progress)
	{
		UpdatePlaceholders();

		progressText.text = progress;
		progressCG.DOKill();
		progressCG
			.DOFade(1, 0.2f)
			.OnComplete(() => {
				progressCG.DOFade(0, 0.25f).SetDelay(2f);
			});
	}

	/// <summary>
	/// Called by Mission.MissionComplete; the reward waits for the end of the run.
	/// </summary>
	public void MissionCompleted()
	{
		GameSingleton.VibrateSuccess();
		AnimateBanner(0f, true);
	}
	#endregion

	#region Banner
	public void ShowMissionBannerIfAnyWithInitialDelay(float delay)
	{
		if (AnyActiveMission())
			AnimateBanner(delay, true);
	}

	public void ShowMissionBannerWithDelay(float delay)
	{
		if (isMissionEnabled)
			AnimateBanner(delay, false);
	}

	public void HideMissionBannerWithDelay(float delay)
	{
		missionBannerRT.DOKill();
		missionBannerRT
			.DOAnchorPosY(yHidePos, 0.2f)
			.SetEase(Ease.InBack)
			.SetDelay(delay)
			.SetUpdate(true);
	}

	/// <summary>
	/// SetUpdate(true) ignores timeScale, so the banner still moves while the game is paused.
	/// </summary>
	private void AnimateBanner(float delay, bool shouldHideAfter)
	{
		UpdatePlaceholders();
		missionBannerRT.DOKill();

		Tween showTween = missionBannerRT
			.DOAnchorPosY(yShowPos, 0.3f)
			.SetEase(Ease.OutBack)
			.SetDelay(delay)
			.SetUpdate(true);

		if (shouldHideAfter)
		{
			showTween.OnComplete(() => {
				missionBannerRT.DOAnchorPosY(yHidePos, 0.3f).SetEase(Ease.InBack).SetDelay(1.5f).SetUpdate(true);
			});
		}
	}
	#endregion

	#region State
	public bool AnyActiveMission()
	{
		return isMissionEnabled && activeMissionList.Any(m => m != null && !m.isCompleted);
	}

	public bool IsAnyMissionCompleted()
	{
		return activeMissionList.Any(m => m != null && m.isCompleted);
	}

	/// <summary>
	/// The first tutorial steps play without missions; EnableMission brings them back.
	/// </summary>
	public void DisableMission()
	{
		if (!isMissionEnabled)
			return;

		isMissionEnabled = false;
		foreach (Mission mission in activeMissionList.Where(m => m != null))
			mission.StopListening();

		HideMissionBannerWithDelay(0f);
	}

	public void EnableMission()
	{
		if (isMissionEnabled)
			return;

		isMissionEnabled = true;
		foreach (Mission mission in activeMissionList.Where(m => m != null && !m.isCompleted))
			mission.StartListening();
	}

	/// <summary>
	/// Read from PlayerPrefs alone, so it answers before this manager's Awake.
	/// </summary>
	public bool IsMissionTutorialCompleted()
	{
		return PlayerPrefs.GetInt(CONSTANTS.TUTORIAL_MISSION_PROGRESS, 0) >= tutorialMissionList.Length;
	}

	public int GetNumberOfMissionCompleted()
	{
		return PlayerPrefs.GetInt(CONSTANTS.NUMBER_OF_MISSION_COMPLETED, 0);
	}
	#endregion

	#region Timers
	/// <summary>
	/// Set by the timed mission; when it runs out, the HpTimed event ends that mission's run.
	/// </summary>
	public void SetMissionTimer(float timeLimit)
	{
		missionTimeRemaining = timeLimit;
		isTimerOn = true;
		missionTimerText.gameObject.SetActive(true);
		missionTimerText.text = GameSingleton.ConvertFloatToTime(timeLimit);
	}

	public void DisableTimer()
	{
		isTimerOn = false;
		missionTimerText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Empty slots get their new mission only while this is on, which is outside a run.
	/// </summary>
	public void EnableCountingDownTimer()
	{
		isCountingDown = true;
	}

	public void DisableCountingDownTimer()
	{
		isCountingDown = false;
	}

	/// <summary>
	/// Seconds until the first waiting slot gets a mission, or 0 when none is waiting.
	/// </summary>
	public float GetTheEarliestTimeCountdown()
	{
		float earliest = 0f;
		for (int i = 0; i < activeMissionList.Length; i++)
		{
			float timeRemaining = GetTimeRemaining(i);
			if (activeMissionList[i] == null && timeRemaining > 0f && (earliest <= 0f || timeRemaining < earliest))
				earliest = timeRemaining;
		}
		return earliest;
	}
	#endregion

	#region Reward
	public void StartMissionToReward()
	{
		StartCoroutine(RewardCompletedMissions());
	}

	/// <summary>
	/// Pays the completed missions one by one, 2 s apart so each coin or gem burst finishes, then
	/// hands back to GameManager.
	/// </summary>
	private IEnumerator RewardCompletedMissions()
	{
		ShowMissionBannerWithDelay(0f);

		for (int i = 0; i < activeMissionList.Length; i++)
		{
			if (activeMissionList[i] == null || !activeMissionList[i].isCompleted)
				continue;

			yield return new WaitForSeconds(1f);
			RewardMission(i);
			yield return new WaitForSeconds(1f);
		}

		HideMissionBannerWithDelay(0.5f);
		GameManager.FinishedRewardingMission();
	}

	private void RewardMission(int index)
	{
		Mission mission = activeMissionList[index];

		// The burst credits the amount when its count-up ends.
		if (mission.rewardType == Mission.RewardType.Coin)
			GameManager.ExtraCoinWithCoinBurst(GetRewardAmount(mission));
		else
			GameManager.ExtraGemWithGemBurst(GetRewardAmount(mission));

		PlayerPrefs.SetInt(CONSTANTS.NUMBER_OF_MISSION_COMPLETED, GetNumberOfMissionCompleted() + 1);
		if (tutorialMissionList.Contains(mission))
			PlayerPrefs.SetInt(CONSTANTS.TUTORIAL_MISSION_PROGRESS, PlayerPrefs.GetInt(CONSTANTS.TUTORIAL_MISSION_PROGRESS, 0) + 1);

		mission.StopListening();
		mission.DeleteProgress();
		mission.gameObject.SetActive(false);
		activeMissionList[index] = null;
		PlayerPrefs.SetString("MissionSlot" + index, "");

		// The unlimited-mission purchase skips the wait; the floor benefit shortens it (0.2 = 20 %).
		float countdown = Purchaser.HasPurchasedUnlimitedMission ? 0f : newMissionInEverySeconds * (1 - GameManager.FasterCountdownForMission);
		newMissionTime[index] = UnbiasedTime.Instance.Now().AddSeconds(countdown);
		PlayerPrefs.SetString("NewMissionTime" + index, newMissionTime[index].ToFileTime().ToString());

		UpdatePlaceholders();
	}
	#endregion
}
