/*
 * Pause menu that shows the sound effects, music, vibration and aim settings as pairs of on/off
 * buttons, and offers resume, restart, shop and leaderboard actions. Each handler first changes
 * the stored setting and then calls the matching Update*Pref method, which shows exactly one
 * button from the pair. Awake calls these once so the menu opens matching the stored settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuController : MonoBehaviour {
	public Image overlayImage;
	public GameObject sfxOnButton, sfxOffButton;
	public GameObject musicOnButton, musicOffButton;
	public GameObject vibrateOnButton, vibrateOffButton;
	public GameObject aimOnButton, aimOffButton;

	void Awake() {
		UpdateAudioPref ();
		UpdateVibratePref ();
		UpdateAimPref ();
	}

	void UpdateAimPref() {
		aimOnButton.SetActive(GameSingleton.IsAimeOn);
		aimOffButton.SetActive(!GameSingleton.IsAimeOn);
	}

	public void OnPressShopButton() {
		// The run ends either way; the new start opens the shop instead of the main menu.
		GameSingleton.ShouldRestartTheGameInShopMode = true;
		GameManager.RestartGame();
	}

	/// <summary>
	/// Clears the flag so that any earlier shop request does not carry over into a normal restart.
	/// </summary>
	public void OnPressRestartButton() {
		GameSingleton.ShouldRestartTheGameInShopMode = false;
		GameManager.RestartGame();
	}

	private void UpdateVibratePref () {
		vibrateOnButton.SetActive(GameSingleton.IsVibrateOn);
		vibrateOffButton.SetActive (!GameSingleton.IsVibrateOn);
	}

	private void UpdateAudioPref () {
		sfxOnButton.SetActive(SoundManager.IsSFXOn);
		sfxOffButton.SetActive(!SoundManager.IsSFXOn);
		
		musicOnButton.SetActive(SoundManager.IsMusicOn);
		musicOffButton.SetActive(!SoundManager.IsMusicOn);
	}

	public void OnPressAimButton() {
		SoundManager.PlayTapSFX();
		// GameSingleton holds the toggled value; the buttons are then redrawn from it.
		GameSingleton.UpdateAimPref();
		UpdateAimPref();
	}

	/// <summary>
	/// Unlike the aim toggle, this sets the value passed in rather than flipping it.
	/// </summary>
	public void OnPressVibrateButton(bool input) {
		SoundManager.PlayTapSFX();
		GameSingleton.SetVibrateTo(input);
		UpdateVibratePref();
	}

	/// <summary>
	/// Pressing the visible "on" button turns music off; the "off" handler below does the reverse.
	/// </summary>
	public void OnPressMusicOnButton() {
		SoundManager.SetMusicOn(false);
		SoundManager.PlayTapSFX();
		UpdateAudioPref();
	}

	public void OnPressMusicOffButton() {
		SoundManager.SetMusicOn(true);
		SoundManager.PlayTapSFX();
		UpdateAudioPref();
	}

	public void OnPressSFXOnButton() {
		SoundManager.SetSFXOn(false);
		SoundManager.PlayTapSFX();
		UpdateAudioPref();
	}

	public void OnPressSFXOffButton() {
		SoundManager.SetSFXOn(true);
		SoundManager.PlayTapSFX();
		UpdateAudioPref();
	}

	public void OnPressShowLeaderboard() {
		GameSingleton.ShowLeaderboard();
	}

	public void OnPressResumeGame() {
		SoundManager.PlayTapSFX();
		GameManager.ResumeGame();
		// Only this menu object is hidden here; resuming play is left to GameManager.
		gameObject.SetActive(false);
	}

}
