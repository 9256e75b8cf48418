using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game-wide state that outlives a scene reload. The restart and tutorial flags last for this
/// launch only; the game counters and the aim and vibration settings are kept in PlayerPrefs.
/// </summary>
public static class GameSingleton {

	public enum Layer {
		Player = CONSTANTS.LAYER_PLAYER,
		// Not in CONSTANTS; 10 is a user layer that no other code uses.
		Footprint = 10
	}

	const int RateMeAfterGames = 10;

	public static bool ShouldRestartTheGameInShopMode { get; set; }
	public static bool ShouldRestartFromShopMode { get; set; }
	public static bool JustAddedANewFloor { get; set; }
	public static bool ShouldShowTutorial { get; set; }
	public static bool IsRestarted { get; private set; }

	/// <summary>
	/// Tall screens (more than 2:1, as the iPhone X) get their own layout.
	/// </summary>
	public static bool IsiPhoneX {
		get { return (float)Screen.height / Screen.width > 2f; }
	}

	/// <summary>
	/// How much taller the screen is than 16:9, e.g. 1125 x 2436 gives about 1.22.
	/// </summary>
	public static float ScreenScaleRatio {
		get { return (float)Screen.height / Screen.width / (16f / 9f); }
	}

	/// <summary>
	/// Whole seconds as hours:minutes:seconds, e.g. 3725.5 gives "01:02:05". Hours run past 24 and
	/// a time below zero shows "00:00:00".
	/// </summary>
	public static string ConvertFloatToTime(float seconds) {
		int total = Mathf.Max(0, (int)seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
	}

	/// <summary>
	/// Games ended by a restart, counted in RestartLevel.
	/// </summary>
	public static int NumberOfGames {
		get { return PlayerPrefs.GetInt("NumberOfGames", 0); }
	}

	public static void IncreaseMissionTry() {
		PlayerPrefs.SetInt("NumberOfMissionTry", PlayerPrefs.GetInt("NumberOfMissionTry", 0) + 1);
	}

	/// <summary>
	/// Reloads the active scene. The reload also carries out a pending new-floor restart.
	/// </summary>
	public static void RestartLevel() {
		IsRestarted = true;
		JustAddedANewFloor = false;
		PlayerPrefs.SetInt("NumberOfGames", NumberOfGames + 1);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// Asks for a store review once, after RateMeAfterGames games.
	/// </summary>
	public static void CheckShouldPopUpRateMe() {
		if (NumberOfGames < RateMeAfterGames || PlayerPrefsX.GetBool("HasAskedToRateMe")) {
			return;
		}
		PlayerPrefsX.SetBool("HasAskedToRateMe", true);
		UnityEngine.iOS.Device.RequestStoreReview();
	}

	public static void ReportScoreToLeaderboard(int score, string leaderboardID) {
		SignInThen(() => Social.ReportScore(score, leaderboardID, success => { }));
	}

	public static void ShowLeaderboard() {
		SignInThen(Social.ShowLeaderboardUI);
	}

	/// <summary>
	/// The leaderboard needs a signed-in player; nothing else signs in, so this asks first.
	/// </summary>
	static void SignInThen(Action action) {
		if (Social.localUser.authenticated) {
			action();
		} else {
			Social.localUser.Authenticate(success => {
				if (success) {
					action();
				}
			});
		}
	}

	public static bool IsAimeOn {
		get { return PlayerPrefsX.GetBool("AimOnPref", true); }
	}

	/// <summary>
	/// Flips the aim line (the pause menu has one button for it) and applies it to the player.
	/// </summary>
	public static void UpdateAimPref() {
		PlayerPrefsX.SetBool("AimOnPref", !IsAimeOn);
		GameManager.instance.playerInstance.UpdateAimPreference();
	}

	public static bool IsVibrateOn {
		get { return PlayerPrefsX.GetBool("VibrateOnPref", true); }
	}

	public static void SetVibrateTo(bool input) {
		PlayerPrefsX.SetBool("VibrateOnPref", input);
	}

	public static void VibrateLight() {
		if (IsVibrateOn) {
			HapticManager.TriggerImpactLight();
		}
	}

	public static void VibrateSuccess() {
		if (IsVibrateOn) {
			HapticManager.TriggerNotificationSuccess();
		}
	}

	public static void VibrateHeavy() {
		if (IsVibrateOn) {
			HapticManager.TriggerImpactHeavy();
		}
	}
}
