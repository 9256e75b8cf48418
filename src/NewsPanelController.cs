using UnityEngine;

/// <summary>
/// The what's-new panel: shown once per app version, remembered under LATEST_VERSION_PLAYED.
/// </summary>
public class NewsPanelController : MenuController
{
    public void ShowNewsPanel()
    {
        if (PlayerPrefs.GetString(CONSTANTS.LATEST_VERSION_PLAYED, "") == Application.version)
        {
            gameObject.SetActive(false);
            return;
        }

        PlayerPrefs.SetString(CONSTANTS.LATEST_VERSION_PLAYED, Application.version);
        ShowMenu();
    }

    public void OnPressCloseButton()
    {
        SoundManager.PlayCancelSFX();
        HideMenu();
    }
}
