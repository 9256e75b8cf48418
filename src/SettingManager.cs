using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings page: sound, music and vibration switches (remembered by SoundManager and
/// GameSingleton), the language and credit pages, and restoring purchases behind an overlay.
/// </summary>
public class SettingManager : MenuController
{
    public GameObject sfxOnButton, sfxOffButton;
    public GameObject musicOnButton, musicOffButton;
    public GameObject vibrateOnButton, vibrateOffButton;
    public Image purchaseOverlay;

    /// <summary>
    /// Synced on every opening, since the pause menu changes the same settings.
    /// </summary>
    void OnEnable()
    {
        UpdateButtons();
    }

    void UpdateButtons()
    {
        sfxOnButton.SetActive(SoundManager.IsSFXOn);
        sfxOffButton.SetActive(!SoundManager.IsSFXOn);
        musicOnButton.SetActive(SoundManager.IsMusicOn);
        musicOffButton.SetActive(!SoundManager.IsMusicOn);
        vibrateOnButton.SetActive(GameSingleton.IsVibrateOn);
        vibrateOffButton.SetActive(!GameSingleton.IsVibrateOn);
    }

    public void OnPressSFXButton(bool input)
    {
        SoundManager.SetSFXOn(input);
        SoundManager.PlayTapSFX();
        UpdateButtons();
    }

    public void OnPressMusicButton(bool input)
    {
        SoundManager.SetMusicOn(input);
        SoundManager.PlayTapSFX();
        UpdateButtons();
    }

    public void OnPressVibrateButton(bool input)
    {
        SoundManager.PlayTapSFX();
        GameSingleton.SetVibrateTo(input);
        UpdateButtons();
    }

    public void OnPressLanguageButton()
    {
        SoundManager.PlayTapSFX();
        HideMenu();
        GameManager.instance.canvasMenuInstance.ShowPage(CanvasMenuManager.Page.LanguagePage);
    }

    public void OnPressCreditButton()
    {
        SoundManager.PlayTapSFX();
        HideMenu();
        GameManager.instance.canvasMenuInstance.ShowPage(CanvasMenuManager.Page.CreditPage);
    }

    /// <summary>
    /// The overlay blocks the page until Purchaser calls HidePurchaseOverlay.
    /// </summary>
    public void OnPressRestorePurchaseButton()
    {
        purchaseOverlay.gameObject.SetActive(true);
        Purchaser.RestorePurchases();
    }

    public void HidePurchaseOverlay()
    {
        purchaseOverlay.gameObject.SetActive(false);
    }

    public void OnPressCloseButton()
    {
        SoundManager.PlayCancelSFX();
        HideMenu();
        GameManager.HideSettingMenu();
    }
}
