using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh stand-in engine (no objects, time 0, pads unplugged, prefs in a temp file)
// and the game's static state back at its defaults, as at the start of a run.
public abstract class StandinTest : IDisposable
{
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "dungeon-tests-" + Guid.NewGuid().ToString("N") + ".txt");

    protected StandinTest()
    {
        Host.Reset();
        GamePad.Reset();
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
        Host.PlayerPrefsPath = PrefsFile;
        Host.SetScenes(MainMenuScene.Scenes);
        UnityEngine.Random.InitState(1);
        foreach (var (field, value) in statics) field.SetValue(null, value);
    }

    // The game's static fields as their initialisers left them, read before any script ran.
    static readonly List<(FieldInfo, object)> statics = typeof(Menu).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

    public void Dispose()
    {
        Host.Reset();
        if (File.Exists(PrefsFile)) File.Delete(PrefsFile);
    }

    protected static void Pad(PlayerIndex pad, GamePadState state) => GamePad.SetState(pad, state);

    /// <summary>Holds the state on the pad for one frame, then releases it (still connected) and runs on.</summary>
    protected static void Press(PlayerIndex pad, GamePadState state, float after = 0.25f)
    {
        GamePad.SetState(pad, state);
        Host.Frame();
        GamePad.SetState(pad, new GamePadState());
        Host.Run(after);
    }

    protected static void NoErrors() => Assert.Empty(Host.Errors);
}
