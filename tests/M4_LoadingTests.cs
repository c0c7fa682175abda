/*
 * Builds a bare loading scene around each loader script and checks its timing. The async loader
 * holds the new scene back until A comes from either pad. The timed loader fades its text in and
 * switches after about three seconds. LoadingScene and Set fill private fields by reflection on an
 * inactive canvas, so each loader only starts once those fields hold the test's objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;

public class M4_LoadingTests : StandinTest
{
    static readonly GamePadState A = new GamePadState(buttons: new GamePadButtons(a: true));

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);

    /// <summary>The loading scene: a canvas with a text (and a spinning icon), the loader script filled and activated.</summary>
    static (T loader, Text text, GameObject icon) LoadingScene<T>(string scene, string field, object target) where T : MonoBehaviour
    {
        Host.StartScene(scene);
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.SetActive(false);
        var text = new GameObject("Text", typeof(RectTransform)).AddComponent<Text>();
        text.transform.SetParent(canvas.transform, false);
        var icon = new GameObject("Icon", typeof(RectTransform));
        icon.transform.SetParent(canvas.transform, false);
        var loader = canvas.AddComponent<T>();
        Set(loader, field, target);
        canvas.SetActive(true);
        return (loader, text, icon);
    }

    [Fact]
    public void AsyncLoadWaitsAtNinetyPercentForAFromEitherPad()
    {
        var (loader, text, icon) = LoadingScene<LoadrScene>("LoadSceneSolo", "namescene", "DungeonSolo");
        Set(loader, "_txt", text);
        Set(loader, "IconeLoad", icon);
        // An A press before loading has gone far enough leaves the text empty and does not switch
        // scenes.
        Press(PlayerIndex.One, A, 0);
        Assert.Equal("", text.text);
        Host.Run(2);
        Assert.Equal("Press A to continue", text.text);
        Assert.Equal("LoadSceneSolo", SceneManager.GetActiveScene().name);
        Assert.NotEqual(Quaternion.identity, icon.transform.rotation);
        // A press from the second pad alone is enough to switch scenes.
        Press(PlayerIndex.Two, A, 0.1f);
        Assert.Equal("DungeonSolo", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "DungeonSolo" }, Host.LoadsAsked);
        NoErrors();
    }

    [Fact]
    public void SceneLoaderPulsesLoadingThenLoadsItsIndexAfterThreeSeconds()
    {
        var (loader, text, _) = LoadingScene<SceneLoader>("LoadSceneCoop", "scene", 4);
        Set(loader, "loadingText", text);
        // The text alpha follows elapsed time here: 0.25 after 0.25 s, then 0.75 after 0.75 s.
        Host.Run(0.25f);
        Assert.Equal("Loading...", text.text);
        Assert.Equal(0.25f, text.color.a, 2);
        Host.Run(0.5f);
        Assert.Equal(0.75f, text.color.a, 2);
        // At 2.95 s nothing is loaded yet; by 3.15 s build index 4 has loaded.
        Host.Run(2.2f);
        Assert.Empty(Host.LoadsAsked);
        Host.Run(0.2f);
        Assert.Equal(new[] { "DungeonCoop" }, Host.LoadsAsked);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        NoErrors();
    }
}
