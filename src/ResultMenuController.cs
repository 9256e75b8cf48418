/*
 * Runs the game-over result screen. Awake parks the title and restart button at their hidden
 * positions and refreshes shop state. AnimateMenuInWithDelay fades in the overlay, then slides
 * both elements in; when the tutorial is completed, it also shows the next steps and banners. The
 * restart button runs AnimateMenuOutForRestart, which reverses those moves and, when restarting,
 * tints the overlay, kills every tween and restarts the game.
 */
using UnityEngine;
using DG.Tweening;
using I2.Loc;
using UnityEngine.UI;

public class ResultMenuController : MonoBehaviour 
{

	public Image overlay;
	public Color restartColor;
	public Text gameOverText;
	public Text tipText;
	public Button restartButton;
    private float yExtraPadding;
    public NextStepManager nextStepManagerInstance;


    private void Awake()
    {
        // These y values are the hidden positions that AnimateMenuOutForRestart moves both
        // elements back to.
        gameOverText.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameOverText.GetComponent<RectTransform>().anchoredPosition.x, 250);
        restartButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(restartButton.GetComponent<RectTransform>().anchoredPosition.x, -100);
        // The 80-unit padding on iPhone X pushes the shown positions further in: the title lands
        // at -520 instead of -440, and the button at 280 instead of 200.
        yExtraPadding = GameSingleton.IsiPhoneX ? 80 : 0;

        // Update the Shop States
        GameManager.instance.shopTowerInstance.UpdateShopStates();

        GameManager.instance.canvasMenuInstance.UpdateShopMenuState(); 

    }

    public void SetGameOverText(string gameOverMessage)
	{
		gameOverText.text = LocalizationManager.GetTranslation(gameOverMessage).ToUpper();
	}
		
	public void AnimateMenuInWithDelay(float delay)
	{
		// Snaps alpha to zero first, so the fade to 0.627 always starts from transparent.
		overlay.DOFade(0, 0);
		// Delays in this callback count from the end of the fade: button at 0.5s, title at 0.75s,
		// mission banner at 1s, order banner at 1.2s.
		overlay.DOFade(0.627f,0.25f).SetDelay(delay).OnComplete(()=>{
            Tutorial.State tutorialState = GameManager.instance.firstTimeFlowManagerInstance.tutorialState;

            if(tutorialState == Tutorial.State.Completed)
            {
                nextStepManagerInstance.AnimateNextStep();
            }

            // Game Over Text
            gameOverText.GetComponent<RectTransform>().DOAnchorPosY(-440 - yExtraPadding, 0.25f).SetEase(Ease.OutBack).SetDelay(0.75f);

            // Mission Banner
            if (GameManager.instance.firstTimeFlowManagerInstance.tutorialState == Tutorial.State.Completed)
            {
                GameManager.instance.missionManagerInstance.ShowMissionBannerWithDelay(1f);
                GameManager.instance.customerOrderManagerInstance.ShowBannerWithDelay(1.2f);
            }

            // Restart Button
            restartButton.GetComponent<RectTransform>().DOAnchorPosY(200 + yExtraPadding, 0.25f).SetEase(Ease.OutBack).SetDelay(0.5f);


        });
	}

	public void AnimateMenuOutForRestart(bool shouldRestart)
	{

        GameManager.instance.canvasMgrInstance.MoveGameplayItemOffscreen();

        Tutorial.State tutorialState = GameManager.instance.firstTimeFlowManagerInstance.tutorialState;

        if(tutorialState == Tutorial.State.Completed)
        {
            nextStepManagerInstance.HideNextStepsWithInitialDelay(0.35f);
        }

        // Game Over Text
        gameOverText.GetComponent<RectTransform>().DOAnchorPosY(250, 0.25f).SetEase(Ease.OutBack).SetDelay(0.5f);

        // Banner
        GameManager.instance.missionManagerInstance.HideMissionBannerWithDelay(0.25f);
        GameManager.instance.customerOrderManagerInstance.HideBannerWithDelay(0f);
        
        // Restart Button
        restartButton.GetComponent<RectTransform>().DOAnchorPosY(-100, 0.25f).SetEase(Ease.OutBack);

		// Hide the Result
		if (shouldRestart) {
            // The 1s delay lets the title slide-out (0.5s delay plus 0.25s) finish before the
            // tint.
            overlay.DOColor(restartColor, 0.25f).SetDelay(1f).OnComplete(() => {
									
				// Stops all running tweens, including endless loops elsewhere, so none keep
				// running into the restart.
				DOTween.KillAll();

                // Restart the Game
                GameManager.RestartGame();
			});
		} else {
			overlay.DOFade(0, 0.25f).SetDelay(0.3f).OnComplete(() => { 
			});
		}
				
	}

	public void OnPressRestartButton()
	{
		SoundManager.PlayTapSFX();
        // Clears the shop-mode restart flag before the restart starts.
        GameSingleton.ShouldRestartTheGameInShopMode = false;
        AnimateMenuOutForRestart(true);
	}

	
}
