/*
 * Checks where a launch lands: a fresh save goes into the tutorial with the HUD at zero, and a
 * save past the tutorials goes to the shop exterior.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstRunStartsInTheTutorialWithTheHud()
    {
        // 240 frames let the first launch reach the tutorial prompt.
        Frames(240);
        string texts = Texts();
        Assert.Contains("Drag and release to shoot the ball", texts);
        Assert.Contains("coinText: 0", texts);
        Assert.Contains("Best: 0", texts);
        Assert.Equal(Tutorial.State.GameplayMechanic, Find<FirstTimeFlowManager>().tutorialState);
    }

    [Fact]
    public void LaterRunStartsAtTheShopExterior()
    {
        LaunchPastTutorials();
        Frames(30);
        Assert.Equal(GameManager.GameState.ExteriorShopState, GameManager.CurrentState);
        Assert.DoesNotContain("Drag and release", Texts());
    }
}
