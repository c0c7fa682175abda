/*
 * Drives the main menu's settings panel with pad presses and checks where its five slider values
 * land. They reach two audio sources' volumes, the scene's ambient light, the camera's contrast
 * effect and the saved prefs, and a reloaded menu must read them back. Each test opens the panel
 * through OpenSettings and then moves with Down, Up, Left and Right. The expected values show each
 * press moving a slider by 0.1, clamped to the range 0 to 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using XInputDotNetPure;
using Xunit;

public class M2_SettingsTests : MenuTest
{
    static void Times(int n, GamePadState move) { for (int i = 0; i < n; i++) Press(PlayerIndex.One, move); }

    float[] Sliders() => Scene.Sliders.Select(s => s.GetValue_Scrollbar()).ToArray();

    /// <summary>
    /// Makes a source with a Volume component; the object stays inactive while Volume's private
    /// isMusic flag is set, so the component only starts once the flag is in place.
    /// </summary>
    static AudioSource Source(bool music)
    {
        var go = new GameObject(music ? "Music" : "Sound");
        go.SetActive(false);
        var source = go.AddComponent<AudioSource>();
        var volume = go.AddComponent<Volume>();
        typeof(Volume).GetField("isMusic", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(volume, music);
        go.SetActive(true);
        return source;
    }

    /// <summary>
    /// Opening the panel must leave the pointer on the general volume slider, the first one.
    /// </summary>
    MainMenuScene OpenSettings(System.Action<MainMenuScene> beforeStart = null)
    {
        StartMenu(beforeStart);
        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, A);
        Assert.Equal("GeneralVolume", Scene.Pointed());
        return Scene;
    }

    [Fact]
    public void SlidersSetVolumesLightAndContrastAndTheNextMenuReadsThemBack()
    {
        AudioSource music = null, sound = null;
        OpenSettings(s => { music = Source(true); sound = Source(false); });
        Assert.Equal(new[] { 0.5f, 1, 1, 0.5f, 0.25f }, Sliders());
        Assert.Equal(0.5f, music.volume);
        // Trace: general 0.5 plus five steps stops at 1; two Downs pass the second slider at 1;
        // four Lefts take the third from 1 to 0.6; two Rights take the fourth from 0.5 to 0.7; one
        // Right takes contrast from 0.25 to 0.35.
        Times(5, Right);
        Press(PlayerIndex.One, Down);
        Press(PlayerIndex.One, Down);
        Times(4, Left);
        Press(PlayerIndex.One, Down);
        Times(2, Right);
        Press(PlayerIndex.One, Down);
        Assert.Equal("Contrast", Scene.Pointed());
        Press(PlayerIndex.One, Right);
        var expected = new[] { 1f, 1, 0.6f, 0.7f, 0.35f };
        Assert.Equal(expected, Sliders(), new FloatNear());
        Assert.Equal(1, Statics.VolumeGeneral, 4);
        Assert.Equal(1, music.volume, 4);
        Assert.Equal(0.6f, sound.volume, 4);
        // Ambient light is five times the fourth slider, 0.7 × 5 = 3.5, and contrast intensity is
        // twice its slider minus 0.5, 0.35 × 2 − 0.5 = 0.2.
        Assert.Equal(3.5f, RenderSettings.ambientIntensity, 4);
        Assert.Equal(0.2f, Scene.Camera.GetComponent<ContrastEnhance>().intensity, 4);

        // A later run: the prefs come from the file, the menu starts anew.
        Host.PlayerPrefsPath = PrefsFile;
        // Resetting the light means the 3.5 checked after the reload can only come from the new
        // menu applying the saved brightness.
        RenderSettings.ambientIntensity = 1;
        SceneManager.LoadScene("MainMenu");
        Host.Run(0.1f);
        Assert.Equal(expected, Sliders(), new FloatNear());
        Assert.Equal(3.5f, RenderSettings.ambientIntensity, 4);
        Assert.Equal(0.2f, Scene.Camera.GetComponent<ContrastEnhance>().intensity, 4);
        NoErrors();
    }

    /// <summary>
    /// Seven Rights stop general volume at 1; Up wraps to contrast, whose 0.25 hits 0 after three
    /// of the four Lefts; the next Up reaches brightness, which eight Rights stop at 1, giving
    /// light 5 and contrast −0.5.
    /// </summary>
    [Fact]
    public void SlidersStopAtTheirEndsAndBGoesBack()
    {
        OpenSettings();
        Times(7, Right);
        Press(PlayerIndex.One, Up);
        Times(4, Left);
        Press(PlayerIndex.One, Up);
        Times(8, Right);
        Assert.Equal(new[] { 1f, 1, 1, 1, 0 }, Sliders());
        Assert.Equal(1, Statics.Luminosite);
        Assert.Equal(0, Statics.Contraste);
        Assert.Equal(5, RenderSettings.ambientIntensity);
        Assert.Equal(-0.5f, Scene.Camera.GetComponent<ContrastEnhance>().intensity);
        Assert.Equal(1, PlayerPrefs.GetFloat("VolGeneral"));
        Press(PlayerIndex.One, B);
        Assert.Equal("Settings", Scene.Pointed());
        Assert.False(Scene.Menu.SousMenu_Settings.activeSelf);
        NoErrors();
    }

    [Theory]
    [InlineData(Menu.Type_Game.Solo, 0f)]
    [InlineData(Menu.Type_Game.Coop, 0.4f)]
    public void CoopContrastAlsoGoesToTheSecondCamera(Menu.Type_Game game, float second)
    {
        ContrastEnhance other = null;
        OpenSettings(s =>
        {
            var cam = new GameObject("Camera2");
            cam.AddComponent<Camera>();
            other = cam.AddComponent<ContrastEnhance>();
            s.Menu._cam = cam.GetComponent<Camera>();
            s.Menu.SetType_Game = game;
        });
        // Up wraps from the first slider to contrast; two Rights give 0.45, so the intensity is
        // 0.45 × 2 − 0.5 = 0.4.
        Press(PlayerIndex.One, Up);
        Times(2, Right);
        Assert.Equal(0.4f, Scene.Camera.GetComponent<ContrastEnhance>().intensity, 4);
        Assert.Equal(second, other.intensity, 4);
        // The pref stores the applied intensity, not the slider value.
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Contrast"), 4);
        NoErrors();
    }

    /// <summary>
    /// Floats count as equal within 1e-4; every float hashes to 0, so values that Equals calls
    /// equal never get different hashes.
    /// </summary>
    class FloatNear : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-4f;
        public int GetHashCode(float f) => 0;
    }
}
