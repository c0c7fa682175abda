/*
 * Checks the controller-loss watchers. When needed pads vanish from the joystick name list, the
 * reconnect canvas shows a message and time stops; both undo when the pads come back. GameScene
 * wires the private canvas and text fields on an inactive root, so the watcher starts with them
 * set. Paused asserts each time that canvas and stopped time agree.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class M6_PadLostTests : StandinTest
{
    GameObject canvas;
    Text text;

    /// <summary>A game scene with the reconnect canvas (hidden) and the pad watcher T, started with the given pads.</summary>
    void GameScene<T>(bool mouse, params string[] pads) where T : MonoBehaviour
    {
        Host.StartScene("DungeonSolo");
        IsMouseActive.MouseActive = mouse;
        Host.SetJoystickNames(pads);
        var root = new GameObject("Manager");
        root.SetActive(false);
        canvas = new GameObject("CanvasBranchement", typeof(RectTransform));
        canvas.transform.SetParent(root.transform, false);
        canvas.SetActive(false);
        text = new GameObject("Text", typeof(RectTransform)).AddComponent<Text>();
        text.transform.SetParent(root.transform, false);
        var watcher = root.AddComponent<T>();
        foreach (var (field, value) in new (string, object)[] { ("CanvasBranchementManette", canvas), ("TextBranchementManette", text) })
            typeof(T).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(watcher, value);
        root.SetActive(true);
        Host.Run(0.1f);
    }

    bool Paused(params string[] pads)
    {
        Host.SetJoystickNames(pads);
        Host.Run(0.1f);
        Assert.Equal(canvas.activeSelf, Time.timeScale == 0);
        return canvas.activeSelf;
    }

    [Fact]
    public void SoloPausesWhilePlayerOnesPadIsMissing()
    {
        GameScene<PlayerManagerInGame>(false, "Pad");
        Assert.False(Paused("Pad"));
        Assert.True(Paused());
        Assert.Equal("Player 1 controller not detected.\nPlease reconnect it.", text.text);
        Assert.False(Paused("Pad"));
        // Solo looks at the first name only: an empty first slot pauses even with a named pad
        // after it.
        Assert.True(Paused("", "Pad"));
        Assert.False(Paused("Pad", "Pad"));
        NoErrors();
    }

    [Fact]
    public void SoloWithTheMouseIgnoresThePads()
    {
        // With the mouse in use, solo needs no pad at all.
        GameScene<PlayerManagerInGame>(true);
        Assert.False(Paused());
        NoErrors();
    }

    /// <summary>
    /// Without the mouse, coop needs two named pads wherever they sit, so one empty name out of two
    /// pauses; with the mouse, one pad is enough and the message names player 2.
    /// </summary>
    [Theory]
    [InlineData(false, "Some player controllers are not detected.\nPlease reconnect them.", new[] { "Pad", "" }, new[] { "", "Pad", "Pad" })]
    [InlineData(true, "Player 2 controller not detected.\nPlease reconnect it.", new[] { "" }, new[] { "Pad" })]
    public void CoopPausesWhileAPadIsMissing(bool mouse, string message, string[] missing, string[] back)
    {
        GameScene<MultiPlayerManagerInGame>(mouse, back);
        Assert.False(Paused(back));
        Assert.True(Paused(missing));
        Assert.Equal(message, text.text);
        Assert.False(Paused(back));
        NoErrors();
    }
}
