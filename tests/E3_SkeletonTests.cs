/*
 * Exercises the Skeleton component, which serves both knight and old wizard through its Type
 * field, on a bare object with a NavMeshAgent and Animator. Make wires the FX child, the look-at
 * point and a Spell prefab with a Rigidbody, sets the start state and only then activates the
 * object. The tests give a target by writing Target and bTargetting directly instead of through
 * triggers. The FX child being active is read as the sign that it is casting.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static HeroFixture;

public class E3_SkeletonTests : StandinTest
{
    static Skeleton Make(HeroFixture f, bool wizard, Vector3 at, Skeleton.State state = Skeleton.State.Idle)
    {
        var go = HeroFixture.Make(wizard ? "OldWizard" : "Knight", null, typeof(NavMeshAgent), typeof(Animator));
        go.transform.position = at;
        var s = go.AddComponent<Skeleton>();
        Set(s, "Type", wizard ? Skeleton.KindMob.Wizard : Skeleton.KindMob.Knight);
        Set(s, "FXSPell", HeroFixture.Make("FX", go.transform));
        s.TargetLookAt = HeroFixture.Make("LookAt", go.transform);
        s.FireBall = f.Prefab("Spell", typeof(Rigidbody));
        // The start state is written before SetActive, so the component starts in it, as the
        // wander test needs.
        s.currentState = state;
        go.SetActive(true);
        return s;
    }

    static GameObject FX(Skeleton s) => s.transform.Find("FX").gameObject;

    [Fact]
    public void TheOldWizardCastsFleesAndGoesBack()
    {
        var f = Build(1);
        var s = Make(f, true, new Vector3(0, 0, 8));
        Steps(2);
        s.Target = f.P1.Root;
        s.bTargetting = true;
        // One step after targeting, the wizard is in Attack with its FX on; 151 steps later a
        // spell flies at z velocity -1 toward the hero while the caster stays at its spawn.
        Steps(1);
        Assert.Equal(Skeleton.State.Attack, s.currentState);
        Assert.True(FX(s).activeSelf);
        Steps(151);
        var spell = Assert.Single(Clones("Spell"));
        Assert.Equal(-1, spell.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(new Vector3(0, 0, 8), s.transform.position);

        f.P1.Root.transform.position = new Vector3(0, 0, 5);
        Steps(1);
        // At five units it flees with the FX off, and 45 steps later it casts again from 6 to 6.2
        // units.
        Assert.Equal(Skeleton.State.Flee, s.currentState);
        Assert.False(FX(s).activeSelf);
        Steps(45);
        Assert.Equal(Skeleton.State.Attack, s.currentState);
        Assert.True(FX(s).activeSelf);
        Assert.InRange(Vector3.Distance(s.transform.position, f.P1.Position), 6, 6.2f);

        f.P1.Root.transform.position = new Vector3(0, 0, -20);
        Steps(1);
        // Out of range it goes back, clears Target and hides the FX, and stands at its spawn
        // within 200 steps.
        Assert.Equal(Skeleton.State.Goback, s.currentState);
        Assert.Null(s.Target);
        Assert.False(FX(s).activeSelf);
        Steps(200);
        Assert.Equal(new Vector3(0, 0, 8), s.transform.position);
        NoErrors();
    }

    [Fact]
    public void TheKnightChasesGoesBackKeepingItsTargetAndChasesAgain()
    {
        var f = Build(1);
        var s = Make(f, false, new Vector3(0, 0, 8));
        Steps(2);
        var agent = s.GetComponent<NavMeshAgent>();
        // The knight's speed is checked only as a range, 2.3 to 3.9.
        Assert.InRange(agent.speed, 2.3f, 3.9f);
        s.Target = f.P1.Root;
        s.bTargetting = true;
        Steps(2);
        Assert.Equal(Skeleton.State.Chase, s.currentState);
        Assert.Equal(f.P1.Position, agent.destination);
        f.P1.Root.transform.position = new Vector3(0, 0, 30);
        Steps(1);
        // Unlike the old wizard, the knight keeps Target when it gives up and clears only
        // bTargetting; setting that flag again sends it straight back to Chase.
        Assert.Equal(Skeleton.State.Goback, s.currentState);
        Assert.Same(f.P1.Root, s.Target);
        Assert.False(s.bTargetting);
        Steps(1);
        Assert.Equal(new Vector3(0, 0, 8), agent.destination);
        s.bTargetting = true;
        Steps(1);
        Assert.Equal(Skeleton.State.Chase, s.currentState);
        NoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AWanderingSkeletonStopsAtRandom(bool wizard)
    {
        var f = Build(1);
        var s = Make(f, wizard, new Vector3(20, 0, 0), Skeleton.State.Wander);
        Steps(2);
        // Both kinds wander at agent speed 1; the loop allows up to 20000 steps for the random
        // stop into Idle.
        Assert.Equal(1, s.GetComponent<NavMeshAgent>().speed);
        for (int i = 0; i < 20000 && s.currentState == Skeleton.State.Wander; i++) Steps(1);
        Assert.Equal(Skeleton.State.Idle, s.currentState);
        Assert.NotEqual(new Vector3(20, 0, 0), s.transform.position);
        NoErrors();
    }
}
