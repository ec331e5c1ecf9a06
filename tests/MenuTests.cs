using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void ConfirmOnStartGameLoadsTheLevelWithTheHero()
    {
        Scenes.Start("Menu");
        Engine.Frame();
        Press("Submit");
        Assert.Equal("Level", Scene);
        Assert.NotNull(Find<PlayerController>());
    }

    [Fact]
    public void AxisStepsOncePerDelayWithASoundAndConfirmActsOnTheEntry()
    {
        Scenes.Start("Menu");
        StartScreen menu = Find<StartScreen>();
        Input.SetAxis("Horizontal", 1f);
        Engine.Frame();
        Assert.Same(menu.credits, menu.currentTransform);
        Assert.Equal(1, Count("SwitchSound(Clone)"));
        // Holding the axis another 0.4 s must not step again, so the repeat delay is longer than
        // that.
        Engine.Run(0.4f);
        Assert.Same(menu.credits, menu.currentTransform);
        Assert.InRange(menu.selector.transform.position.x, -1f, -0.1f);
        Input.SetAxis("Horizontal", 0f);
        Press("Submit");
        Assert.True(menu.creditsObject.activeSelf);

        bool quit = false;
        // The quit is observed through Unity's quitting event.
        Application.quitting += () => quit = true;
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.2f);
        Press("Submit");
        Assert.Same(menu.quit, menu.currentTransform);
        Assert.True(quit);
    }

    [Fact]
    public void SelectorDoesNotMovePastEitherEnd()
    {
        Scenes.Start("Menu");
        StartScreen menu = Find<StartScreen>();
        Input.SetAxis("Horizontal", -1f);
        Engine.Run(1f);
        Assert.Same(menu.startGame, menu.currentTransform);
        Assert.Equal(0, Count("SwitchSound(Clone)"));
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(1.5f);
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            Assert.Same(menu.quit, menu.currentTransform);
            // This counts live clones, so it relies on the step sounds from the 1.5 s run having
            // been removed already.
            Assert.Equal(0, Count("SwitchSound(Clone)"));
        }
    }

    [Fact]
    public void CreditsIgnoreKeysDuringTheirDelayThenAnyKeyHidesThem()
    {
        Scenes.Start("Menu");
        StartScreen menu = Find<StartScreen>();
        Input.SetAxis("Horizontal", 1f);
        Engine.Frame();
        Input.SetAxis("Horizontal", 0f);
        Press("Submit");
        // A key 0.3 s after the credits show is ignored and one at 0.6 s hides them, so the delay
        // lies between.
        Engine.Run(0.3f);
        Press("Jump");
        Assert.True(menu.creditsObject.activeSelf);
        Engine.Run(0.3f);
        Press("Jump");
        Assert.False(menu.creditsObject.activeSelf);
    }
}
