/*
 * Drives the MainMenu scene through emulated gamepads and checks which entry is pointed, which
 * panels show, the menu fighters' placement and the scene loads asked of the host. MenuTest
 * registers a callback so the test keeps the scene built on load, starts it with a neutral pad,
 * and lets it settle for 0.25 s. Press taps a pad state, while Hold keeps it down for a set time,
 * which is how the repeat rate of held input is measured.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

// Shared by the menu jobs' tests (M1, M2, M3, M5): pad states and the MainMenu scene started.
public abstract class MenuTest : StandinTest
{
    protected static readonly GamePadState Up = new GamePadState(leftY: 1), Down = new GamePadState(leftY: -1);
    protected static readonly GamePadState Left = new GamePadState(leftX: -1), Right = new GamePadState(leftX: 1);
    protected static readonly GamePadState A = new GamePadState(buttons: new GamePadButtons(a: true)), B = new GamePadState(buttons: new GamePadButtons(b: true));

    /// <summary>The MainMenu scene last built (each load of MainMenu builds it anew).</summary>
    protected MainMenuScene Scene;

    /// <summary>
    /// The callback is registered before the scene starts, so beforeStart can change the scene
    /// before it runs.
    /// </summary>
    protected MainMenuScene StartMenu(System.Action<MainMenuScene> beforeStart = null)
    {
        MainMenuScene.Register(s => { Scene = s; beforeStart?.Invoke(s); });
        Host.StartScene("MainMenu");
        Pad(PlayerIndex.One, new GamePadState());
        Host.Run(0.25f);
        return Scene;
    }

    /// <summary>Holds the state on the pad for the given time, then releases it and runs on.</summary>
    protected static void Hold(PlayerIndex pad, GamePadState state, float seconds, float after = 0.25f)
    {
        // Released input is followed by 0.25 s of further running by default, so the menu settles
        // before the next assertion.
        GamePad.SetState(pad, state);
        Host.Run(seconds);
        GamePad.SetState(pad, new GamePadState());
        Host.Run(after);
    }
}

public class M1_MainMenuTests : MenuTest
{

    /// <summary>
    /// Up from Play wraps to Quit, and three Downs from Quit reach Credits. A and B enter and leave
    /// the credits. The entry after Credits quits. Down from there wraps to Play, whose submenu
    /// starts on Solo, and Down to Coop shows the second fighter at its spawn.
    /// </summary>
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
        // Asserting on the Unity object is false once the coop scene load has destroyed the menu.
        Assert.False(scene.Menu);
        NoErrors();
    }

    /// <summary>
    /// Held input acts at its start and then every 0.2 s. Thus 0.5 s of Down on pad two moves three
    /// steps from Play to Quit, 0.1 s moves one step back to Play, and 0.15 s of A opens the Play
    /// submenu without loading.
    /// </summary>
    [Fact]
    public void AHeldStickOrButtonActsOncePerFifthOfASecond()
    {
        var scene = StartMenu();
        Hold(PlayerIndex.Two, Down, 0.5f);
        Assert.Equal("Quit", scene.Pointed());
        Hold(PlayerIndex.One, Down, 0.1f);
        Hold(PlayerIndex.One, A, 0.15f);
        Assert.Equal("Solo", scene.Pointed());
        Assert.Empty(Host.LoadsAsked);
        Hold(PlayerIndex.One, A, 0.3f);
        Assert.Equal(new[] { "LoadSceneSolo" }, Host.LoadsAsked);
        NoErrors();
    }

    /// <summary>
    /// Going to Coop and back to Solo leaves exactly one falling ragdoll at its spawn, hides the
    /// second fighter and puts the first back at its spawn.
    /// </summary>
    [Fact]
    public void SoloAfterCoopDropsOneRagdollAndBGoesBack()
    {
        var scene = StartMenu();
        Press(PlayerIndex.One, A);
        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, Up);
        Host.Run(0.5f);
        var rags = Object.FindObjectsOfType<EnableFalling>();
        Assert.Single(rags);
        Assert.Equal(scene.Fighters.spawnRagSkeleton.position, rags[0].transform.position);
        Assert.False(scene.Fighters.Skeleton2.activeSelf);
        Assert.Equal(scene.Fighters.spawnJoueur1.position, scene.Fighters.Skeleton.transform.position);
        Press(PlayerIndex.One, B);
        Assert.Equal("Play", scene.Pointed());
        Assert.False(scene.Menu.SousMenu_Play.activeSelf);
        Assert.True(scene.Menu.Menu_Settings.activeSelf && scene.Menu.Menu_Quit.activeSelf);
        NoErrors();
    }

    [Fact]
    public void WithoutASecondFighterSoloStillPlacesTheFirst()
    {
        // Skeleton2 is removed before the scene starts, so the Solo placement runs with no second
        // fighter.
        var scene = StartMenu(s => s.Fighters.Skeleton2 = null);
        Assert.Equal(scene.Fighters.spawnJoueur1.position, scene.Fighters.Skeleton.transform.position);
        NoErrors();
    }
}
