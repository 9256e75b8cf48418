/// <summary>
/// The credits page, opened from the settings; back returns to the settings.
/// </summary>
public class CreditManager : MenuController
{
    public void OnPressBackButton()
    {
        SoundManager.PlayCancelSFX();
        HideMenu();
        GameManager.instance.canvasMenuInstance.ShowPage(CanvasMenuManager.Page.SettingPage);
    }
}
