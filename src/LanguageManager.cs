using I2.Loc;

/// <summary>
/// The language page, opened from the settings; back returns to the settings.
/// </summary>
public class LanguageManager : MenuController
{
    /// <summary>
    /// Names not in the languages data are ignored. Listeners of OnLocalizeEvent follow at once.
    /// </summary>
    public void OnPressLanguageButton(string language)
    {
        SoundManager.PlayTapSFX();
        if (LocalizationManager.HasLanguage(language))
        {
            LocalizationManager.CurrentLanguage = language;
        }
    }

    public void OnPressBackButton()
    {
        SoundManager.PlayCancelSFX();
        HideMenu();
        GameManager.instance.canvasMenuInstance.ShowPage(CanvasMenuManager.Page.SettingPage);
    }
}
