/// <summary>
/// The language page, opened from the settings: its dropdown (SetLanguageDropdown) picks the
/// language; back returns to the settings.
/// </summary>
public class LanguageManager : MenuController
{
    public void OnPressBackButton()
    {
        SoundManager.PlayCancelSFX();
        HideMenu();
        GameManager.instance.canvasMenuInstance.ShowPage(CanvasMenuManager.Page.SettingPage);
    }
}
