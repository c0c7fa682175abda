/*
 * Exercises small components that spin, bob, shake, face cameras, follow targets, remove objects
 * or act on UI and scenes, each stepped through Host.Frame at 0.02 s a frame. A test builds its
 * objects with Make under the inactive root and sets their fields by name through With. It then
 * activates the root so all their start-up code runs together, advances frames, and compares
 * positions and directions within 1e-3 through Near and Facing. Expected values are traced by hand
 * from the field values and frame counts, and every test ends with NoErrors.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class O3_MotionHelpersTests : StandinTest
{
    // Objects are made under an inactive root, filled, then the root is activated as a scene load would.
    readonly GameObject root;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own inactive root.
    /// </summary>
    public O3_MotionHelpersTests() { root = new GameObject("Scene"); root.SetActive(false); }

    /// <summary>
    /// Parents under the root unless a parent is given. SetParent keeps local values, so the
    /// position assignment that follows makes at a world position whatever the parent is. Extra
    /// types, such as RectTransform, are added when the object is created.
    /// </summary>
    GameObject Make(string name, Vector3 at = default, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent ?? root.transform, false);
        go.transform.position = at;
        return go;
    }

    /// <summary>
    /// Sets each named instance field, public or not, through reflection and returns the same
    /// component so calls can be chained. A name that GetField does not find yields null, and the
    /// SetValue call then throws NullReferenceException.
    /// </summary>
    static T With<T>(T script, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
        return script;
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");
    /// <summary>
    /// Compares the forward and up axes instead of the quaternions, so any rotation with the same
    /// orientation passes.
    /// </summary>
    static void Facing(Quaternion expected, Transform t) { Near(expected * Vector3.forward, t.forward); Near(expected * Vector3.up, t.up); }
    /// <summary>
    /// Ten frames are 0.2 s of game time at the normal time scale.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(0.02f); }

    [Fact]
    public void SpinnersTurnByFrameOrByStepAndTheScaledOnesStopWhenTimeStops()
    {
        var circle = With(Make("Circle").AddComponent<Circle>(), ("fSpeed", 2f));
        var cut = With(Make("Cut").AddComponent<Cut>(), ("SpeedRotation", 3f));
        var turn = With(Make("TurnAround").AddComponent<TurnAround>(), ("z", 4f));
        var every = With(Make("TurnEverytime").AddComponent<TurnEverytime>(), ("fSpeed", 5f));
        root.SetActive(true);

        // Ten frames give 20, 30, 40 and 50 degrees: each spinner has turned ten times its speed,
        // about X, Y, Z and Y respectively.
        Frames(10);
        Facing(Quaternion.Euler(20, 0, 0), circle.transform);
        Facing(Quaternion.Euler(0, 30, 0), cut.transform);
        Facing(Quaternion.Euler(0, 0, 40), turn.transform);
        Facing(Quaternion.Euler(0, 50, 0), every.transform);

        // With time stopped, Circle and TurnEverytime hold their angles while Cut adds another 30
        // degrees to reach 60; TurnAround is not checked here.
        Time.timeScale = 0;
        Frames(10);
        Facing(Quaternion.Euler(20, 0, 0), circle.transform);
        Facing(Quaternion.Euler(0, 60, 0), cut.transform);
        Facing(Quaternion.Euler(0, 50, 0), every.transform);
        NoErrors();
    }

    [Fact]
    public void UpDownBobsBetweenItsStartAndItsSpanAndLightShakingFlickersInItsBox()
    {
        // Starts at height 2 with offset 0.05; over 300 frames (6 s) the heights must reach 3 and
        // 2, each within a 0.06 margin.
        var bob = With(Make("UpDown", new Vector3(0, 2, 0)).AddComponent<UpDown>(), ("Mydecallage", 0.05f));
        var lampGo = Make("Lamp", new Vector3(5, 3, 0));
        var lamp = lampGo.AddComponent<Light>();
        lamp.intensity = 3;
        // The lamp may move within 0.5 on x and 0.2 on z of its start (5, 3, 0) but never
        // vertically; its intensity, set to 3, must swing down into 1.6..2 and up into 3.7..4.05.
        With(lampGo.AddComponent<LightShaking>(), ("MovementAutorizedx", 0.5f), ("MovementAutorizedz", 0.2f));
        root.SetActive(true);

        var heights = new float[300];
        var intensities = new float[300];
        // Captured after activation but before any frame, so the later comparison shows that
        // UpDown also turns the object.
        var start = bob.transform.forward;
        for (int i = 0; i < 300; i++)
        {
            Frames(1);
            heights[i] = bob.transform.position.y;
            intensities[i] = lamp.intensity;
            Vector3 off = lampGo.transform.position - new Vector3(5, 3, 0);
            Assert.True(Math.Abs(off.x) <= 0.5f && off.y == 0 && Math.Abs(off.z) <= 0.2f, off.ToString());
        }
        Assert.InRange(heights.Max(), 3f, 3.06f);
        Assert.InRange(heights.Min(), 1.94f, 2f);
        Assert.NotEqual(start, bob.transform.forward);
        Assert.InRange(intensities.Min(), 1.6f, 2f);
        Assert.InRange(intensities.Max(), 3.7f, 4.05f);
        Assert.NotEqual(new Vector3(5, 3, 0), lampGo.transform.position);
        NoErrors();
    }

    [Fact]
    public void LookersFaceTheirPlayersCameraTheirCameraOrTheMainCamerasAxis()
    {
        // Two player cameras plus a main camera tagged MainCamera and turned 30 degrees down and
        // 20 sideways; the bars read their player's camera from ControllerJ1 statics that are
        // assigned later.
        var cam1 = Make("Cam1", new Vector3(0, 10, -10));
        var cam2 = Make("Cam2", new Vector3(10, 10, 0));
        var main = Make("Main", new Vector3(0, 5, -5));
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        main.transform.rotation = Quaternion.Euler(30, 20, 0);
        var bar1 = Make("Bar1", Vector3.zero, null, typeof(RectTransform));
        With(bar1.AddComponent<LookAtCamera>(), ("m_iNumJoueur", 1));
        var bar2 = Make("Bar2", new Vector3(2, 0, 0), null, typeof(RectTransform));
        With(bar2.AddComponent<LookAtCamera>(), ("m_iNumJoueur", 2));
        var sign = Make("Sign", new Vector3(-3, 0, 0));
        sign.AddComponent<LookCamera>().Camera = cam2;
        var label = Make("Label", new Vector3(4, 0, 4));
        label.AddComponent<WatchCamUI>();
        root.SetActive(true);

        // Before those statics are assigned, bar1 stays at identity after a frame.
        Frames(1);
        Facing(Quaternion.identity, bar1.transform);
        ControllerJ1.static_MainCameJ1 = cam1;
        ControllerJ1.static_MainCameJ2 = cam2;
        Frames(2);
        // Once assigned, each bar's forward points from the bar to its player's camera, and the
        // sign points to the camera set in its Camera field. The label copies the main camera's
        // forward rather than pointing at it.
        Near((cam1.transform.position - bar1.transform.position).normalized, bar1.transform.forward);
        Near((cam2.transform.position - bar2.transform.position).normalized, bar2.transform.forward);
        Near((cam2.transform.position - sign.transform.position).normalized, sign.transform.forward);
        Near(main.transform.forward, label.transform.forward);
        NoErrors();
    }

    [Fact]
    public void FollowersKeepToTheirTargetsAndSpeedMovesForward()
    {
        var parent = Make("Parent", new Vector3(1, 0, 1));
        var ui = Make("Frozen", new Vector3(3, 3, 1), parent.transform, typeof(RectTransform));
        // FreezePos keeps the object on its parent's x and z at its height above the parent: from
        // (3, 3, 1) under a parent at (1, 0, 1) it goes to (1, 3, 1), and after the parent moves
        // to (4, -2, 6) it sits at (4, 1, 6).
        ui.AddComponent<FreezePos>();
        var upright = Make("Upright", new Vector3(1, 1, 1), parent.transform);
        upright.transform.rotation = Quaternion.Euler(0, 45, 0);
        // StayUp holds the world rotation of 45 degrees about Y even after the parent turns 30
        // degrees.
        upright.AddComponent<StayUp>();
        var arrow = Make("Arrow");
        arrow.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Facing +X at 3 units per second, 0.2 s moves the arrow 0.6.
        With(arrow.AddComponent<Speed>(), ("speedForward", 3f));
        var target = Make("Target", new Vector3(10, 0, 0));
        var chaser = Make("Chaser");
        // TargetLerping covers 14% of the remaining distance each frame, so after ten frames the
        // chaser is at 10 × (1 − 0.86^10) ≈ 7.79.
        With(chaser.AddComponent<TargetLerping>(), ("TargetIFollow", target));
        var player = Make("Player", new Vector3(0, 0, 5));
        // FollowPlayer places its object at the player plus (x, y, z): a player at (7, 1, -2) puts
        // it at (8, 3, 1). BeOnMyTop puts Crown at (7, 3, -2), 2 above the player.
        With(Make("Shadow").AddComponent<FollowPlayer>(), ("Player", player), ("x", 1f), ("y", 2f), ("z", 3f));
        Make("Crown").AddComponent<BeOnMyTop>().WhoDoIhaveToStayOn = player;
        root.SetActive(true);

        Frames(10);
        Near(new Vector3(1, 3, 1), ui.transform.position);
        Near(new Vector3(0.6f, 0, 0), arrow.transform.position);
        Near(new Vector3(10 * (1 - Mathf.Pow(0.86f, 10)), 0, 0), chaser.transform.position);
        parent.transform.position = new Vector3(4, -2, 6);
        parent.transform.Rotate(0, 30, 0);
        player.transform.position = new Vector3(7, 1, -2);
        Frames(1);
        Near(new Vector3(4, 1, 6), ui.transform.position);
        Facing(Quaternion.Euler(0, 45, 0), upright.transform);
        Near(new Vector3(8, 3, 1), root.transform.Find("Shadow").position);
        Near(new Vector3(7, 3, -2), root.transform.Find("Crown").position);
        NoErrors();
    }

    [Fact]
    public void RemoversTakeTheirObjectAfterTheirTimeAtOnceOrOnceShrunk()
    {
        var timed = Make("Timed");
        // At 0.02 s a frame, the timed object with LaunchTime 2 remains after 91 frames (1.82 s)
        // and is gone after 111 (2.22 s).
        timed.AddComponent<Destruction>().LaunchTime = 2;
        var editorOnly = Make("EditorOnly");
        // DestroyIneditor removes its object within the first frame.
        editorOnly.AddComponent<DestroyIneditor>();
        var dying = Make("Dying").AddComponent<DestroyScalable>();
        // A dying DestroyScalable keeps full scale through 1.82 s, is partly shrunk at 171 frames
        // (3.42 s) and is destroyed by 291 frames (5.82 s); the one left alive keeps scale one.
        dying.Dying = true;
        var alive = Make("Alive").AddComponent<DestroyScalable>();
        root.SetActive(true);

        Frames(1);
        // Destroyed Unity objects convert to false, which is what these Assert.False and
        // Assert.True calls on objects check.
        Assert.False(editorOnly);
        Frames(90);
        Assert.True(timed);
        Assert.Equal(Vector3.one, dying.transform.localScale);
        Frames(20);
        Assert.False(timed);
        Frames(60);
        Assert.InRange(dying.transform.localScale.x, 0.1f, 0.99f);
        Frames(120);
        Assert.False(dying);
        Assert.Equal(Vector3.one, alive.transform.localScale);
        NoErrors();
    }

    [Fact]
    public void FpsSoundsLinkAndMenuButtonDoTheirOneThing()
    {
        var fps = Make("Fps", Vector3.zero, null, typeof(RectTransform)).AddComponent<Text>();
        fps.gameObject.AddComponent<FPSonAndroid>();
        // The prefab holder is inactive and taken out of the root, so it stays inactive when the
        // root is activated and its children serve only as sources to copy.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        prefabs.transform.SetParent(null);
        var sounds = new[] { Make("Horn", default, prefabs.transform), Make("Drum", default, prefabs.transform) };
        foreach (var s in sounds) s.AddComponent<AudioSource>();
        var cam = Make("Camera", new Vector3(3, 8, -4));
        // SoundsInGame spawns one of the BeginSounds as an active child of the camera, at the
        // camera's position.
        cam.AddComponent<SoundsInGame>().BeginSounds = sounds;
        var link = Make("Link").AddComponent<Button>();
        link.onClick.AddListener(link.gameObject.AddComponent<LienDraneRel>().CallLink);
        var back = Make("Back").AddComponent<Button>();
        back.onClick.AddListener(back.gameObject.AddComponent<GoBackToMenu>().GoBackMenu);
        root.SetActive(true);

        // One frame of 0.25 s is 4 frames per second.
        Host.Frame(0.25f);
        Assert.Equal("fps : 4", fps.text);
        Assert.Equal(1, cam.transform.childCount);
        var sound = cam.transform.GetChild(0);
        Assert.Contains(sound.name, new[] { "Horn(Clone)", "Drum(Clone)" });
        Assert.True(sound.gameObject.activeInHierarchy);
        Near(cam.transform.position, sound.position);

        // The link button's handler opens a fixed URL that Host records. The back button asks for
        // the MainMenu scene, and after a frame the load has replaced the scene (build index 0)
        // and destroyed the camera.
        link.onClick.Invoke();
        Assert.Equal("http://www.gameschool.example/projets", Host.OpenedUrl);
        back.onClick.Invoke();
        Host.Frame();
        Assert.Equal(new[] { "MainMenu" }, Host.LoadsAsked);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(cam);
        NoErrors();
    }
}
