/*
 * Checks the in-game pause control. Start from either pad shows the menu and stops time, and Start
 * again, B, or A on Play closes it. Credits returns to the main menu, and nothing opens once the
 * game is won or lost. GameScene reuses the main menu layout as an inactive in-game menu, gives
 * both pads a neutral state and lets 0.1 s run before any test input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using XInputDotNetPure;
using Xunit;

public class M5_PauseMenuTests : MenuTest
{
    static readonly GamePadState StartButton = new GamePadState(buttons: new GamePadButtons(start: true));

    /// <summary>A game scene with the menu's layout as an in-game menu (inactive) and the pause control.</summary>
    ActiveMenu_IG GameScene()
    {
        Host.StartScene("DungeonSolo");
        Scene = MainMenuScene.Build();
        Scene.Menu.SetType_Menu = Menu.Type_Menu.InGame;
        Scene.Menu.gameObject.SetActive(false);
        var pause = new GameObject("PauseControl").AddComponent<ActiveMenu_IG>();
        pause.Menu = Scene.Menu.gameObject;
        Pad(PlayerIndex.One, new GamePadState());
        Pad(PlayerIndex.Two, new GamePadState());
        Host.Run(0.1f);
        return pause;
    }

    /// <summary>
    /// The menu counts as open only when it is shown and time is stopped.
    /// </summary>
    bool Open() => Scene.Menu.gameObject.activeSelf && Time.timeScale == 0;

    [Fact]
    public void StartPausesBOrStartCloseAResumesCreditsGoesToMainMenu()
    {
        // Prefs are set before the scene starts; the asserts expect them applied unchanged, 4 to
        // ambient light and 0.5 to contrast.
        PlayerPrefs.SetFloat("Brightness", 4);
        PlayerPrefs.SetFloat("Contrast", 0.5f);
        GameScene();
        Assert.Equal(4, RenderSettings.ambientIntensity);
        Assert.Equal(0.5f, Scene.Camera.GetComponent<ContrastEnhance>().intensity);
        Press(PlayerIndex.One, StartButton);
        Assert.True(Open());
        Assert.Equal("Play", Scene.Pointed());
        Press(PlayerIndex.One, StartButton);
        Assert.False(Scene.Menu.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Press(PlayerIndex.Two, StartButton);
        Assert.True(Open());
        Press(PlayerIndex.Two, B);
        Assert.False(Scene.Menu.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Press(PlayerIndex.One, StartButton);
        // A on the first entry, Play, resumes and clears the control's static active flag.
        Press(PlayerIndex.One, A);
        Assert.False(Scene.Menu.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ActiveMenu_IG.MenuIG.isActived);
        Press(PlayerIndex.One, StartButton);
        // Two Downs from Play reach Credits.
        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, Down);
        Assert.Equal("Credits", Scene.Pointed());
        Press(PlayerIndex.One, A);
        Assert.Equal(new[] { "MainMenu" }, Host.LoadsAsked);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Leaving through Credits restores normal time.
        Assert.Equal(1, Time.timeScale);
        NoErrors();
    }

    /// <summary>
    /// Holding Start for 0.3 s opens or closes the menu only once, so the toggle reacts to the
    /// press, not to each frame it is held.
    /// </summary>
    [Fact]
    public void AHeldStartTogglesOnce()
    {
        GameScene();
        Hold(PlayerIndex.One, StartButton, 0.3f);
        Assert.True(Open());
        Hold(PlayerIndex.Two, StartButton, 0.3f);
        Assert.False(Scene.Menu.gameObject.activeSelf);
        NoErrors();
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void NoPauseOnceTheGameIsWonOrLost(bool won, bool lost)
    {
        GameScene();
        Statics.Victoire = won;
        Statics.Defaite = lost;
        Press(PlayerIndex.One, StartButton);
        Assert.False(Scene.Menu.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        NoErrors();
    }
}
