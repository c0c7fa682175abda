/*
 * Checks stock Unity asset scripts in a bare scene. They are a timed activator and destructor, an
 * explosion's particle scaling and physics push, a flickering fire with smoke sound, the mobile
 * control rig with its scrollbar axis, an example wheel and the post-processing material cache.
 * Objects are built inactive, their fields are set (private ones through Field and Set), and only
 * then activated, so each script starts with the test's values. Time advances through Host.Frame
 * and Host.Run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Effects;
using UnityStandardAssets.Utility;
using Xunit;

public class O2_AssetEffectsTests : StandinTest
{
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
    static void Set(object o, string name, object value) => o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);

    [Fact]
    public void TheActivatorRunsEachEntryAfterItsOwnDelayThenReloadsTheLevel()
    {
        Host.StartScene("DungeonSolo");
        var shown = Make("Shown", null, false);
        var hidden = Make("Hidden");
        var doomed = Make("Doomed");
        var go = Make("Activator", null, false);
        go.AddComponent<TimedObjectActivator>().entries.entries = new[]
        {
            new TimedObjectActivator.Entry { target = shown, action = TimedObjectActivator.Action.Activate, delay = 1 },
            new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Deactivate, delay = 2 },
            new TimedObjectActivator.Entry { target = doomed, action = TimedObjectActivator.Action.Destroy, delay = 0.5f },
            new TimedObjectActivator.Entry { target = doomed, action = TimedObjectActivator.Action.ReloadLevel, delay = 3 },
        };
        go.SetActive(true);

        // Each delay counts from activation, not from the entry before. The destroy at 0.5 s falls
        // between the 0.45 and 0.55 checks, the activate at 1 s lands before 1.05, the deactivate
        // at 2 s before 2.05 and the reload at 3 s before 3.1.
        Host.Run(0.45f);
        Assert.True(doomed);
        Host.Run(0.1f);
        Assert.False(doomed);
        Host.Run(0.5f);
        Assert.True(shown.activeSelf);
        Assert.True(hidden.activeSelf);
        Host.Run(1f);
        Assert.False(hidden.activeSelf);
        Assert.Empty(Host.LoadsAsked);
        Host.Run(1.05f);
        Assert.Equal(new[] { "DungeonSolo" }, Host.LoadsAsked);
        // The reload replaces the scene, so objects made in it, such as shown, are gone.
        Assert.False(shown);
        Assert.Equal("DungeonSolo", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheDestructorRemovesItsObjectAfterItsTimeKeepingChildrenOnlyIfItDetachesThem(bool detach)
    {
        var go = Make("Debris", null, false);
        var child = Make("Piece", go.transform);
        var d = go.AddComponent<TimedObjectDestructor>();
        Set(d, "m_DetachChildren", detach);
        Set(d, "m_TimeOut", 2f);
        go.SetActive(true);

        // The 2 s timeout falls between 1.95 and 2.05; the child survives only when detached, and
        // then it has no parent.
        Host.Run(1.95f);
        Assert.True(go);
        Host.Run(0.1f);
        Assert.False(go);
        Assert.Equal(detach, (bool)child);
        if (detach) Assert.Null(child.transform.parent);
        NoErrors();
    }

    [Fact]
    public void AnExplosionScalesItsParticlesAndPushesEachBodyInReachOnce()
    {
        var boom = Make("Explosion", null, false);
        boom.AddComponent<ParticleSystemMultiplier>().multiplier = 3;
        boom.AddComponent<ExplosionPhysicsForce>().explosionForce = 4;
        var systems = new[] { boom.AddComponent<ParticleSystem>(), Make("Sparks", boom.transform).AddComponent<ParticleSystem>() };
        Rigidbody Body(string name, Vector3 at)
        {
            var b = Make(name);
            b.transform.position = at;
            b.AddComponent<BoxCollider>();
            return b.AddComponent<Rigidbody>();
        }
        // The crate has two colliders (a box and a child sphere) and the barrel one, both 6 from
        // the centre; the far body at 31 lies out of the explosion's reach.
        var twoColliders = Body("Crate", new Vector3(6, 0, 0));
        Make("Lid", twoColliders.transform).AddComponent<SphereCollider>();
        var oneCollider = Body("Barrel", new Vector3(-6, 0, 0));
        var far = Body("Far", new Vector3(0, 0, 31));
        boom.SetActive(true);

        // After one frame the particles are scaled and playing but no body has moved; the push
        // shows a frame later.
        Host.Frame(0.01f);
        // Both systems, the child's included, get the multiplier of 3 applied.
        Assert.All(systems, s => { Assert.Equal(3f, s.startSize); Assert.Equal(15f, s.startSpeed); Assert.Equal(10f, s.startLifetime); Assert.True(s.isPlaying); });
        Assert.Equal(Vector3.zero, oneCollider.velocity);
        Host.Frame(0.01f);
        Assert.True(twoColliders.velocity.x > 0 && twoColliders.velocity.y > 0);
        Assert.True(oneCollider.velocity.x < 0);
        // Equal speeds show that a body is pushed once however many of its colliders are in reach;
        // the crate also moves up.
        Assert.Equal(oneCollider.velocity.magnitude, twoColliders.velocity.magnitude, 4);
        Assert.Equal(Vector3.zero, far.velocity);
        NoErrors();
    }

    [Fact]
    public void AFireFlickersUntilExtinguishedAndItsSmokePlaysOneOfItsSounds()
    {
        var fire = Make("Fire", null, false);
        var flames = new[] { fire.AddComponent<ParticleSystem>(), Make("Embers", fire.transform).AddComponent<ParticleSystem>() };
        fire.AddComponent<ExtinguishableParticleSystem>();
        var lightGo = Make("Light", fire.transform);
        var light = lightGo.AddComponent<Light>();
        var flicker = lightGo.AddComponent<FireLight>();
        var smoke = Make("Smoke", fire.transform);
        var clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        smoke.AddComponent<AudioSource>();
        smoke.AddComponent<SmokeParticles>().extinguishSounds = clips;
        fire.SetActive(true);

        // Over thirty 0.1 s frames, the light must keep its intensity from 0 to 2 and stay within
        // 0.87 of one unit above the fire. It must also change often enough to give more than 20
        // distinct values.
        var intensities = new float[30];
        for (int i = 0; i < intensities.Length; i++)
        {
            Host.Frame(0.1f);
            intensities[i] = light.intensity;
            Assert.InRange(light.intensity, 0f, 2f);
            Assert.InRange((lightGo.transform.localPosition - Vector3.up).magnitude, 0f, 0.87f);
        }
        Assert.True(intensities.Distinct().Count() > 20);
        // The smoke picks one of its three clips and plays it.
        Assert.Contains(smoke.GetComponent<AudioSource>().clip, clips);
        Assert.True(smoke.GetComponent<AudioSource>().isPlaying);

        // Extinguish goes to the fire for the particles and to the light for the flicker;
        // afterwards emission stops, the light is off and it no longer moves.
        fire.SendMessage("Extinguish");
        lightGo.SendMessage("Extinguish");
        var at = lightGo.transform.localPosition;
        Host.Run(0.5f);
        Assert.All(flames, f => Assert.False(f.enableEmission));
        Assert.False(light.enabled);
        Assert.Equal(at, lightGo.transform.localPosition);
        NoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheMobileRigShowsItsControlsMakesAnEventSystemIfNoneAndItsScrollbarSetsTheAxis(bool sceneHasOne)
    {
        // The theory runs both with and without an EventSystem already in the scene.
        if (sceneHasOne) Make("Existing").AddComponent<EventSystem>();
        var rig = Make("MobileRig", null, false);
        rig.AddComponent<MobileControlRig>();
        var stick = Make("Stick", rig.transform, false);
        var inner = Make("Inner", stick.transform, false);
        var bar = stick.AddComponent<Scrollbar>();
        var axis = stick.AddComponent<InputAxisScrollbar>();
        axis.axis = "Horizontal";
        bar.onValueChanged.AddListener(axis.HandleInput);
        rig.SetActive(true);
        Host.Frame();

        // The rig activates its direct child, the stick, while the inner object below the stick
        // stays inactive.
        Assert.True(stick.activeSelf);
        Assert.False(inner.activeSelf);
        // Exactly one EventSystem results: the existing one, or a new one named EventSystem with
        // standalone and touch input modules.
        var systems = UnityEngine.Object.FindObjectsOfType<EventSystem>();
        Assert.Single(systems);
        Assert.Equal(sceneHasOne ? "Existing" : "EventSystem", systems[0].name);
        if (!sceneHasOne) Assert.NotNull(systems[0].GetComponent<StandaloneInputModule>());
        if (!sceneHasOne) Assert.NotNull(systems[0].GetComponent<TouchInputModule>());

        // The axis is twice the scrollbar value minus one: 0.75 gives 0.5 and 0 gives −1.
        bar.value = 0.75f;
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Horizontal"));
        bar.value = 0f;
        Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Horizontal"));
        NoErrors();
    }

    /// <summary>
    /// Up drives the motion to +0.25 and Down to −0.25; Up wins when both are held, and neither
    /// leaves it at 0. The body spins about x with the opposite sign.
    /// </summary>
    [Theory]
    [InlineData(true, false, 0.25f)]
    [InlineData(false, true, -0.25f)]
    [InlineData(true, true, 0.25f)]
    [InlineData(false, false, 0f)]
    public void TheWheelSpinsByTheArrowKeysAndShowsItsClampedMotion(bool up, bool down, float motion)
    {
        var wheel = Make("Wheel", null, false);
        var body = wheel.AddComponent<Rigidbody>();
        var wheelController = wheel.AddComponent<ExampleWheelController>();
        wheelController.acceleration = 10;
        var renderer = Make("Blur", wheel.transform).AddComponent<MeshRenderer>();
        wheelController.motionVectorRenderer = renderer;
        wheel.SetActive(true);
        Host.SetKey(KeyCode.UpArrow, up);
        Host.SetKey(KeyCode.DownArrow, down);

        Host.Run(0.5f);
        float early = renderer.material.GetFloat("_MotionAmount");
        Assert.Equal(Math.Sign(motion), Math.Sign(early));
        // Half a second in, the motion is still below its 0.25 clamp.
        Assert.True(Math.Abs(early) < 0.25f);
        Assert.Equal(-Math.Sign(motion), Math.Sign(body.angularVelocity.x));
        Host.Run(3f);
        Assert.Equal(motion, renderer.material.GetFloat("_MotionAmount"));
        // The spin exceeds 25 when driven; for the idle case the −1 bound lets any speed pass.
        Assert.True(Math.Abs(body.angularVelocity.x) > (motion == 0 ? -1 : 25));
        NoErrors();
    }

    [Fact]
    public void TheMaterialFactoryKeepsOneMaterialPerShaderThrowsForAMissingOneAndDestroysThemOnDispose()
    {
        Host.AddShader("Hidden/Post FX/Bloom");
        Host.AddShader("Uber");
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        // Get caches by shader name; each material is named PostFX - followed by the text after
        // the last slash and is flagged DontSave.
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Same(Shader.Find("Hidden/Post FX/Bloom"), bloom.shader);
        var uber = factory.Get("Uber");
        Assert.Equal("PostFX - Uber", uber.name);

        // An unregistered name throws an ArgumentException that names the shader.
        var e = Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Fog"));
        Assert.Equal("Shader not found (Hidden/Post FX/Fog)", e.Message);

        // Dispose destroys every cached material, seen after a frame, and empties the cache, so a
        // later Get builds a new material.
        factory.Dispose();
        Host.Frame();
        Assert.False(bloom);
        Assert.False(uber);
        var again = factory.Get("Hidden/Post FX/Bloom");
        Assert.True(again);
        Assert.NotSame(bloom, again);
    }
}
