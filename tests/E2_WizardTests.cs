/*
 * Checks the skeleton wizard's cast, flee, return home and dropping of a dead target. Casting
 * shows in the animator's Attack flag, and the CreateSpell animation event clones a Fireball. A
 * fireball's hit on the hero is sent by hand as OnTriggerEnter with the TrapsActivator collider.
 * Dist measures from the enemy root to the hero, for the flee distances.
 */
using UnityEngine;
using Xunit;
using static HeroFixture;

public class E2_WizardTests : StandinTest
{
    static float Dist(Enemy e, Hero h) => Vector3.Distance(e.Root.transform.position, h.Position);

    [Fact]
    public void TheWizardCastsFleesWhenTooCloseAndGoesBackOutOfRange()
    {
        var f = Build(1);
        var e = Enemy.Make(f, true, new Vector3(0, 0, 8));
        Steps(2);
        f.P1.Degat.SendMessage("OnTriggerStay", Enemy.C(e.Root));
        // The first cast waits: after 301 steps the wizard is in Attack at its spawn with the flag
        // off, and one step later the flag is set.
        Steps(301);
        Assert.Equal("Attack", e.State);
        Assert.Equal(new Vector3(0, 0, 8), e.Root.transform.position);
        Assert.False(e.Anim.GetBool("Attack"));
        Steps(1);
        Assert.True(e.Anim.GetBool("Attack"));
        e.Rig.SendMessage("CreateSpell");
        var ball = Assert.Single(Clones("Fireball"));
        Steps(50);
        // Fifty steps move the ball from z 8 to z 7, toward the hero at the origin.
        Assert.Equal(7, ball.transform.position.z, 3);
        ball.SendMessage("OnTriggerEnter", Enemy.C(f.P1.TrapsActivator));
        Steps(1);
        // A fireball takes 20 HP and is destroyed on hitting the hero.
        Assert.Equal(80, f.P1.HP);
        Assert.False(ball);

        // Five units is too close: the wizard flees, is still under 6 away after 10 steps, and
        // casts again once 6 to 6.2 away.
        f.P1.Root.transform.position = new Vector3(0, 0, 5);
        Steps(1);
        Assert.Equal("Flee", e.State);
        Steps(10);
        Assert.InRange(Dist(e, f.P1), 3.3f, 6);
        Assert.Equal("Flee", e.State);
        Steps(35);
        Assert.Equal("Attack", e.State);
        Assert.InRange(Dist(e, f.P1), 6, 6.2f);

        f.P1.Root.transform.position = new Vector3(0, 0, -20);
        Steps(2);
        Assert.Equal("Goback", e.State);
        Assert.Null(e.Wizard.Target);
        // Out of range it clears Target, aims the agent at the spawn z 8 and stands there within
        // 100 steps.
        Assert.Equal(new Vector3(0, 0, 8), e.Agent.destination);
        Steps(100);
        Assert.Equal(new Vector3(0, 0, 8), e.Root.transform.position);
        NoErrors();
    }

    [Fact]
    public void ForPlayerTwoTheSpellFliesWithoutTheAnimation()
    {
        var f = Build(2);
        var e = Enemy.Make(f, true, f.P2.Position + new Vector3(0, 0, 8));
        Steps(2);
        f.P2.Degat.SendMessage("OnTriggerStay", Enemy.C(e.Root));
        // For player two the fireball already exists by step 302 with z velocity -1 while the
        // Attack flag is off.
        Steps(302);
        Assert.False(e.Anim.GetBool("Attack"));
        var ball = Assert.Single(Clones("Fireball"));
        Assert.Equal(-1, ball.GetComponent<Rigidbody>().velocity.z, 3);
        ball.SendMessage("OnTriggerEnter", Enemy.C(f.P2.TrapsActivator));
        // No step runs before this check, so the 20 damage lands within OnTriggerEnter itself.
        Assert.Equal(80, f.P2.HP);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ADeadTargetIsDroppedAndTheWizardWalksHome(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var e = Enemy.Make(f, true, h.Position + new Vector3(0, 0, 8));
        Steps(2);
        h.Degat.SendMessage("OnTriggerStay", Enemy.C(e.Root));
        Steps(2);
        // The agent's speed is 0 while the wizard holds a target; dropping a dead target sets 3.5
        // for the walk home.
        Assert.Equal(0, e.Agent.speed);
        if (n == 1) ControllerJ1.CurrentState = ControllerJ1.PlayerState.Dead;
        else ControllerJ2.CurrentState = ControllerJ2.PlayerState.Dead;
        Steps(1);
        Assert.Equal("Goback", e.State);
        Assert.Null(e.Wizard.Target);
        Assert.Equal(3.5f, e.Agent.speed);
        NoErrors();
    }

    [Fact]
    public void TheCastFlagDropsAfterItsTimeAndAWanderingWizardStopsAtRandom()
    {
        var f = Build(1);
        var e = Enemy.Make(f, true, new Vector3(0, 0, 8));
        var w = Enemy.Make(f, true, new Vector3(20, 0, 0));
        // The second wizard is put in Wander by setting currentState before its first step, so it
        // starts moving away from (20, 0, 0).
        w.Wizard.currentState = Skeleton_Wizard.State.Wander;
        Steps(2);
        f.P1.Degat.SendMessage("OnTriggerStay", Enemy.C(e.Root));
        Steps(302);
        Assert.True(e.Anim.GetBool("Attack"));
        // The flag set by step 302 stays on 144 more steps and is off within 4 after that.
        Steps(144);
        Assert.True(e.Anim.GetBool("Attack"));
        Steps(4);
        Assert.False(e.Anim.GetBool("Attack"));

        Assert.NotEqual(new Vector3(20, 0, 0), w.Root.transform.position);
        // The stop comes at random, so the loop allows up to 20000 steps; in Idle the agent's
        // destination is the wizard's own position.
        for (int i = 0; i < 20000 && w.State == "Wander"; i++) Steps(1);
        Assert.Equal("Idle", w.State);
        Assert.Equal(w.Root.transform.position, w.Agent.destination);
        NoErrors();
    }
}
