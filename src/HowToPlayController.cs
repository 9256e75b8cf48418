/*
 * Steps through three tutorial panels. ShowFirstTutorial shows the first one, and each completion
 * handler plays the tap sound and shows only the next panel. The last handler hides the whole menu
 * instead, and tutorialObj needs at least three entries.
 */
using UnityEngine;

public class HowToPlayController : MenuController
{
    public GameObject[] tutorialObj;

    public void ShowFirstTutorial()
    {
        tutorialObj[0].SetActive(true);
        tutorialObj[1].SetActive(false);
        tutorialObj[2].SetActive(false);
    }

    public void OnPressCompleteGameplayMechanic()
    {
        SoundManager.PlayTapSFX();
        tutorialObj[0].SetActive(false);
        tutorialObj[1].SetActive(true);
        tutorialObj[2].SetActive(false);
    }

    public void OnPressCompleteTapToStopTutorial()
    {
        SoundManager.PlayTapSFX();
        tutorialObj[0].SetActive(false);
        tutorialObj[1].SetActive(false);
        tutorialObj[2].SetActive(true);
    }

    public void OnPressCompleteMetaTutorial()
    {
        SoundManager.PlayTapSFX();
        HideMenu();
    }

}
