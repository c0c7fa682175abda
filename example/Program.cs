// The start: runs the MainMenu scene on the stand-in engine with pad One plugged in, plays the presses
// given as arguments (up, down, left, right, a, b, start) and prints what the menu shows after each.
using System;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;

static class Program
{
    /// <summary>
    /// Each press name becomes a pad state that holds only that input: a full deflection on one
    /// stick axis, or a single button flag. Any other name throws, which ends Main before the
    /// remaining presses run.
    /// </summary>
    static GamePadState Press(string name) => name switch
    {
        "up" => new GamePadState(leftY: 1),
        "down" => new GamePadState(leftY: -1),
        "left" => new GamePadState(leftX: -1),
        "right" => new GamePadState(leftX: 1),
        "a" => new GamePadState(buttons: new GamePadButtons(a: true)),
        "b" => new GamePadState(buttons: new GamePadButtons(b: true)),
        "start" => new GamePadState(buttons: new GamePadButtons(start: true)),
        _ => throw new ArgumentException("unknown press: " + name + " (up, down, left, right, a, b, start)")
    };

    static int Main(string[] args)
    {
        // The callback fills this when the host loads MainMenu. If MainMenu is never loaded, it
        // stays null and Show throws.
        MainMenuScene scene = null;
        MainMenuScene.Register(s => scene = s);
        Host.SetJoystickNames("Pad One");
        Host.StartScene("MainMenu");
        // A neutral pad state followed by a quarter second of frames lets the menu settle before
        // the first reading.
        GamePad.SetState(PlayerIndex.One, new GamePadState());
        Host.Run(0.25f);
        Show("start", scene, 0, false);
        foreach (var arg in args)
        {
            // These are taken before the press so that Show reports only the loads and the quit
            // that this press caused.
            int loads = Host.LoadsAsked.Count;
            bool quit = Host.QuitRequested;
            // The press is held for exactly one frame. It is then released and followed by 0.25 s
            // of frames (15 frames at the default 1/60 s), so each argument counts as one tap.
            GamePad.SetState(PlayerIndex.One, Press(arg.ToLowerInvariant()));
            Host.Frame();
            GamePad.SetState(PlayerIndex.One, new GamePadState());
            Host.Run(0.25f);
            Show(arg, scene, loads, quit);
        }
        return 0;
    }

    /// <summary>
    /// Once Menu is destroyed, for example after a scene load, its bool test fails and only loads
    /// and quit are printed. Slider values are shown with one decimal in invariant culture, and
    /// only while the settings submenu is active.
    /// </summary>
    static void Show(string press, MainMenuScene scene, int loadsBefore, bool quitBefore)
    {
        string line = press + ": ";
        if (scene.Menu) line += "points at " + scene.Pointed();
        if (scene.Menu && scene.Menu.SousMenu_Settings.activeSelf)
            line += " | sliders " + string.Join(" ", scene.Sliders.Select(s => s.GetValue_Scrollbar().ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)));
        foreach (var name in Host.LoadsAsked.Skip(loadsBefore)) line += " | load scene " + name;
        if (Host.QuitRequested && !quitBefore) line += " | quit asked";
        Console.WriteLine(line);
    }
}
