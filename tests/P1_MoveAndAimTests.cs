/*
 * Drives heroes built by HeroFixture with simulated gamepad sticks and checks walking, turning,
 * the following camera, the walk-animation direction and footstep sounds. Build(2) makes two
 * heroes, Pad sets a pad's state and Steps advances, with hero n reading pad n − 1. Both players
 * go through the same theories to show that each reads only its own pad and flags.
 */
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static HeroFixture;

public class P1_MoveAndAimTests : StandinTest
{
    /// <summary>
    /// The camera is expected 15 above and 10 behind the hero.
    /// </summary>
    static readonly Vector3 CameraOffset = new Vector3(0, 15, -10);

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void LeftStickWalksToTheMarkerRightStickTurnsAndTheCameraFollows(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var other = f.Heroes[2 - n];
        var pad = (PlayerIndex)(n - 1);
        Vector3 start = h.Position, otherStart = other.Position;
        // Full left stick along X. After 150 steps the hero walks at speed 1, has moved just under
        // 3 units, has its marker 3 units ahead, faces +X and has its stick flag set; the other
        // hero has not moved, and smoke has spawned.
        Pad(pad, new GamePadState(leftX: 1));
        Steps(150);
        Assert.Equal(1f, h.Body.velocity.x, 3);
        Assert.Equal(0f, h.Body.velocity.z, 3);
        Assert.InRange(h.Position.x - start.x, 2.9f, 3f);
        Assert.True(Vector3.Distance(h.Position + new Vector3(3, 0, 0), h.Marker.transform.position) < 0.05f);
        Assert.True(Vector3.Angle(h.Root.transform.forward, Vector3.right) < 1);
        Assert.True(n == 1 ? Statics.IsLeftStick1Moving : Statics.IsLeftStick2Moving);
        Assert.Equal(otherStart, other.Position);
        var cam = h.CameraObject.transform;
        // The camera stays within 1 unit of the offset position and looks at the hero within 3
        // degrees.
        Assert.True(Vector3.Distance(cam.position, h.Position + CameraOffset) < 1);
        Assert.True(Vector3.Angle(cam.forward, h.Position - cam.position) < 3);
        Assert.True(Vector3.Distance(h.Position, h.TargetCenter.transform.position) < 0.05f);
        Assert.NotEmpty(Clones("Smoke"));

        // Right stick up turns the hero to face +Z and puts the aim 3 ahead, while the left stick
        // keeps it walking along X.
        Pad(pad, new GamePadState(leftX: 1, rightY: 1));
        Steps(20);
        Assert.True(Vector3.Angle(h.Root.transform.forward, Vector3.forward) < 1);
        Assert.True(Vector3.Distance(h.Position + new Vector3(0, 0, 3), h.Aim.transform.position) < 0.05f);
        Assert.Equal(1f, h.Body.velocity.x, 3);
        Assert.True(n == 1 ? ControllerJ1.RightStickMoving : Statics.IsRightStick2Moving);

        // With both sticks released, velocity decays by a factor of 0.951 per step, about 0.606
        // after ten steps, and the facing stays put.
        Pad(pad, new GamePadState());
        Steps(10);
        // Player two reads the stick flags Statics published on the last frame: one step later.
        Assert.Equal(Mathf.Pow(0.951f, n == 1 ? 10 : 9), h.Body.velocity.x, 3);
        Assert.True(Vector3.Angle(h.Root.transform.forward, Vector3.forward) < 1);
        // One step later the marker is back on the hero and neither left-stick flag is set.
        Steps(1);
        Assert.Equal(h.Position, h.Marker.transform.position);
        Assert.False(Statics.IsLeftStick1Moving || Statics.IsLeftStick2Moving);
        NoErrors();
    }

    // Left and right sticks both held: the walk animation direction is how many quarter turns the
    // right stick is from the left one. Pad One holds both sticks up meanwhile (same way: 0), so
    // player two's result shows which pad it reads.
    [Theory]
    [InlineData(1, 0, 1, 1, 0, 1)]
    [InlineData(2, 0, 1, 1, 0, 1)]
    [InlineData(2, 0, 1, 0, -1, 2)]
    [InlineData(2, 1, 0, 0, 1, 3)]
    public void BothSticksGiveTheStrafeDirection(int n, float lx, float ly, float rx, float ry, float expected)
    {
        var f = Build(2);
        Steps(1);
        if (n == 2) Pad(PlayerIndex.One, new GamePadState(leftY: 1, rightY: 1));
        Pad((PlayerIndex)(n - 1), new GamePadState(leftX: lx, leftY: ly, rightX: rx, rightY: ry));
        Steps(3);
        Assert.Equal(expected, f.Heroes[n - 1].Animator.GetFloat("DirMarche"));
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void FootstepsFollowTheLastKnownGroundTag(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        Steps(1);
        // Ground feeds a collision with a tagged trigger object; Sounds counts the footstep clones
        // under this hero's root.
        void Ground(string tag) => h.Root.SendMessage("OnCollisionEnter", new Collision(Trigger("Ground", tag).GetComponent<Collider>()));
        int Sounds(string name) => Clones(name).Count(s => s.transform.parent == h.Root.transform);
        Ground("Grass");
        Ground("Rock");
        Pad((PlayerIndex)(n - 1), new GamePadState(leftY: 1));
        // After Grass then Rock, 50 steps of walking give Grass sounds and no Dirt ones.
        Steps(50);
        Assert.NotEqual(0, Sounds("Grass"));
        Assert.Equal(0, Sounds("Dirt"));
        Ground("Wood");
        // After Wood, 41 steps give exactly one Wood sound, placed at the hero.
        Steps(41);
        Assert.Equal(1, Sounds("Wood"));
        Assert.Equal(h.Position, Clones("Wood")[0].transform.position);
        NoErrors();
    }
}
