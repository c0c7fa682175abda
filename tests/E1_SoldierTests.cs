/*
 * Drives the soldier skeleton through its states by sending, by hand, the trigger messages that
 * the hero's damage zone and the enemy's detection zone would receive. After each step it checks
 * State, the agent's destination, the animator's Attack flag and the attack hit box. Aggro is how
 * an enemy gets its target, and Detect moves it into and out of Attack. Each test steps twice
 * before acting so the components have started, and ends with NoErrors.
 */
using UnityEngine;
using Xunit;
using static HeroFixture;

public class E1_SoldierTests : StandinTest
{
    /// <summary>
    /// The enemy root's collider staying in the hero's Degat zone takes the soldier from Idle to
    /// Chase and sets Target to that hero's root.
    /// </summary>
    static void Aggro(Hero h, Enemy e) => h.Degat.SendMessage("OnTriggerStay", Enemy.C(e.Root));
    /// <summary>
    /// The hero side of detection is its TrapsActivator collider; passing enter as false sends
    /// OnTriggerExit, which the tests use to drop from Attack back to Chase.
    /// </summary>
    static void Detect(Hero h, Enemy e, bool enter = true) => e.Detection.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", Enemy.C(h.TrapsActivator));

    [Fact]
    public void TheSoldierChasesAttacksGoesBackAndWanders()
    {
        var f = Build(1);
        // The false selects the soldier, not the wizard, spawned ten units ahead of the hero at
        // the origin.
        var e = Enemy.Make(f, false, new Vector3(0, 0, 10));
        Steps(2);
        Assert.Equal("Idle", e.State);
        Aggro(f.P1, e);
        Steps(50);
        Assert.Equal("Chase", e.State);
        Assert.Equal(f.P1.Position, e.Agent.destination);
        // Fifty steps of chasing bring it from z 10 to about z 9, so it moves toward the hero.
        Assert.InRange(e.Root.transform.position.z, 8.9f, 9.1f);

        Detect(f.P1, e);
        Steps(2);
        Assert.Equal("Attack", e.State);
        Assert.True(e.Anim.GetBool("Attack"));
        // TriggerAttack, the animation event, arms the hit box; one hit on the hero takes 10 HP
        // (100 to 90) and switches the box off straight away.
        e.Rig.SendMessage("TriggerAttack");
        Assert.True(e.AttackTrigger.activeSelf);
        f.P1.Degat.SendMessage("OnTriggerStay", Enemy.C(e.AttackTrigger));
        Assert.Equal(90, f.P1.HP);
        Assert.False(e.AttackTrigger.activeSelf);
        e.Rig.SendMessage("FinAttack");
        Assert.False(e.Anim.GetBool("Attack"));

        // Leaving detection gives Chase again; the hero then jumps to z -30, beyond pursuit, so
        // the soldier turns to Goback and clears Target.
        Detect(f.P1, e, false);
        Steps(1);
        Assert.Equal("Chase", e.State);
        f.P1.Root.transform.position = new Vector3(0, 0, -30);
        Steps(1);
        Assert.Equal("Goback", e.State);
        Assert.Null(e.Soldier.Target);
        Steps(5);
        // Goback heads for the spawn point at z 10, and within five steps the soldier is
        // wandering.
        Assert.Equal(new Vector3(0, 0, 10), e.Agent.destination);
        Assert.Equal("Wander", e.State);
        NoErrors();
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(1, true)]
    [InlineData(2, false)]
    [InlineData(2, true)]
    public void ADeadPlayerIsDroppedWhileChasedOrAttacked(int n, bool attacking)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var e = Enemy.Make(f, false, h.Position + new Vector3(0, 0, 3));
        Steps(2);
        Aggro(h, e);
        // The other hero entering detection must not set m_bDetectionAttack, since it is not the
        // target.
        Detect(f.Heroes[2 - n], e);
        Assert.False(e.Soldier.m_bDetectionAttack);
        if (attacking) Detect(h, e);
        Steps(2);
        Assert.Equal(attacking ? "Attack" : "Chase", e.State);
        Assert.Same(h.Root, e.Soldier.Target);
        // Death is read from each controller's static CurrentState; one step later the soldier
        // must drop Target, its detection flag and the Attack animation.
        if (n == 1) ControllerJ1.CurrentState = ControllerJ1.PlayerState.Dead;
        else ControllerJ2.CurrentState = ControllerJ2.PlayerState.Dead;
        Steps(1);
        Assert.Equal("Goback", e.State);
        Assert.Null(e.Soldier.Target);
        Assert.False(e.Soldier.m_bDetectionAttack);
        Assert.False(e.Anim.GetBool("Attack"));
        NoErrors();
    }

    [Fact]
    public void AttacksWaitTheDelayAndTheHitBoxGoesOffAfterItOrAtDeath()
    {
        var f = Build(1);
        var e = Enemy.Make(f, false, new Vector3(0, 0, 2));
        Steps(2);
        Aggro(f.P1, e);
        Detect(f.P1, e);
        Steps(2);
        Assert.Equal("Attack", e.State);
        // Attack is entered at once but the animator flag waits: still off after 2 steps, on
        // within 22 more.
        Assert.False(e.Anim.GetBool("Attack"));
        Steps(22);
        Assert.True(e.Anim.GetBool("Attack"));
        e.Rig.SendMessage("TriggerAttack");
        e.Rig.SendMessage("FinAttack");
        // After FinAttack the flag stays off for 20 steps and comes back within 6, the same wait
        // again.
        Steps(20);
        Assert.False(e.Anim.GetBool("Attack"));
        Steps(6);
        Assert.True(e.Anim.GetBool("Attack"));
        Assert.True(e.AttackTrigger.activeSelf);
        Detect(f.P1, e, false);
        Steps(20);
        Assert.Equal("Chase", e.State);
        // Leaving detection mid-swing gives Chase but leaves the armed box on until about 26 steps
        // after the swing began.
        Assert.True(e.AttackTrigger.activeSelf);
        Steps(6);
        Assert.False(e.AttackTrigger.activeSelf);
        Assert.False(e.Anim.GetBool("Attack"));

        // A box armed when the soldier dies (Vita down by 100) must be off one step later even
        // though no FinAttack arrives.
        e.Rig.SendMessage("TriggerAttack");
        e.Soldier.ModifyVita(-100);
        f.P1.Root.transform.position = new Vector3(0, 0, -40);
        Steps(1);
        Assert.False(e.AttackTrigger.activeSelf);
        Assert.Equal("Chase", e.State);
        NoErrors();
    }
}
