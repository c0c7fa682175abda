/*
 * Checks that the menu's solo and coop buttons follow the joystick name list frame by frame, and
 * that Play loads the scene at build index 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class M3_PadCheckTests : MenuTest
{
    (bool solo, bool coop) Buttons(params string[] pads)
    {
        Host.SetJoystickNames(pads);
        Host.Frame();
        return (Scene.SoloButton.interactable, Scene.CoopButton.interactable);
    }

    [Fact]
    public void PlayButtonsFollowTheNamedPadsAsTheyComeAndGo()
    {
        StartMenu();
        // Empty names do not count: one named pad enables solo, and two enable coop wherever they
        // sit in the list.
        Assert.Equal((false, false), Buttons());
        Assert.Equal((true, false), Buttons("Pad 1"));
        Assert.Equal((true, true), Buttons("Pad 1", "Pad 2"));
        Assert.Equal((true, false), Buttons("Pad 1", ""));
        Assert.Equal((true, true), Buttons("", "Pad 1", "Pad 2"));
        Assert.Equal((false, false), Buttons("", ""));
        NoErrors();
    }

    [Fact]
    public void PlayLoadsBuildIndexThree()
    {
        StartMenu();
        Scene.Pads.Play();
        Host.Frame();
        Assert.Equal(new[] { MainMenuScene.Scenes[3] }, Host.LoadsAsked);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        NoErrors();
    }
}
