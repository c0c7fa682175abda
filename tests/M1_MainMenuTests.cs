using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

public class M1_MainMenuTests : StandinTest
{
    static readonly GamePadState Up = new GamePadState(leftY: 1), Down = new GamePadState(leftY: -1);
    static readonly GamePadState A = new GamePadState(buttons: new GamePadButtons(a: true)), B = new GamePadState(buttons: new GamePadButtons(b: true));

    MainMenuScene StartMenu()
    {
        MainMenuScene scene = null;
        MainMenuScene.Register(s => scene = s);
        Host.StartScene("MainMenu");
        Pad(PlayerIndex.One, new GamePadState());
        Host.Run(0.25f);
        return scene;
    }

    [Fact]
    public void StickAndButtonsWalkTheMenuToACoopGame()
    {
        var scene = StartMenu();
        Assert.Equal("Play", scene.Pointed());
        Press(PlayerIndex.One, Up);
        Assert.Equal("Quit", scene.Pointed());
        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, Down);
        Assert.Equal("Credits", scene.Pointed());
        Press(PlayerIndex.One, A);
        Assert.Equal("CreditsText", scene.Pointed());
        Assert.True(scene.Menu.SousMenu_Credit.activeSelf);
        Press(PlayerIndex.One, B);
        Assert.Equal("Credits", scene.Pointed());
        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, A);
        Assert.True(Host.QuitRequested);

        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, A);
        Assert.Equal("Solo", scene.Pointed());
        Assert.True(scene.Menu.SousMenu_Play.activeSelf);
        Assert.False(scene.Menu.Menu_Settings.activeSelf);
        Assert.False(scene.Fighters.Skeleton2.activeSelf);
        Press(PlayerIndex.One, Down);
        Assert.Equal("Coop", scene.Pointed());
        Assert.True(scene.Fighters.Skeleton2.activeSelf);
        Assert.Equal(scene.Fighters.spawnJoueur2.position, scene.Fighters.Skeleton2.transform.position);
        Press(PlayerIndex.One, A);
        Assert.Equal(new[] { "LoadSceneCoop" }, Host.LoadsAsked);
        Assert.Equal("LoadSceneCoop", SceneManager.GetActiveScene().name);
        Assert.False(scene.Menu);
        NoErrors();
    }
}
