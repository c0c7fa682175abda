/*
 * Exercises TrapsManager with the "Lame" blade and "Pieux" spike types, and a pressure plate whose
 * ScriptsFile starts a TrapAction. Trap builds each trap inactive so its fields are set before it
 * wakes. Plate builds one trap holding an arrow wall, a ball and a trapdoor, with the kinds roche,
 * fleche, boulet and trape switched by name. The spike methods are called with SendMessage in the
 * order the test needs: raise, then lower and reset the animator bool.
 */
using UnityEngine;
using Xunit;
using static DungeonParts;
using static HeroFixture;

public class D6_TrapsTests : StandinTest
{
    static TrapsManager Trap(string type, GameObject spikes = null)
    {
        var go = Trigger(type, "Untagged");
        go.SetActive(false);
        go.AddComponent<Animator>();
        var trap = go.AddComponent<TrapsManager>();
        trap.Traps_Type = type;
        trap.Rotation = new Vector3(0, 5, 0);
        trap.ParticlePieux = Prefab("PieuxFX");
        trap.coll_Pieux = spikes;
        spikes?.transform.SetParent(go.transform);
        go.SetActive(true);
        return trap;
    }

    [Fact]
    public void D6_BladesHurtAndSpinSpikesRiseAndKillWhileUpAndAPlateStartsItsTrap()
    {
        var f = Heroes(2);
        var blade = Trap("Lame");
        var spikes = Trigger("Spikes", "Untagged");
        spikes.AddComponent<Pieux>();
        spikes.GetComponent<BoxCollider>().enabled = false;
        var pieux = Trap("Pieux", spikes);
        Steps(2);
        Assert.Equal(-10, Mathf.DeltaAngle(0, blade.transform.eulerAngles.y), 2);
        foreach (var h in f.Heroes) Enter(blade.gameObject, h.TrapsActivator);
        // Each hero that touches the blade is left at 80 HP.
        Assert.All(f.Heroes, h => Assert.Equal(80, h.HP));

        var anim = pieux.GetComponent<Animator>();
        Enter(pieux.gameObject, f.P1.TrapsActivator);
        // Entering twice while the trap is active still yields a single PieuxFX clone.
        Enter(pieux.gameObject, f.P1.TrapsActivator);
        Assert.True(anim.GetBool("IsActive"));
        Assert.Same(pieux.transform, Assert.Single(Clones("PieuxFX")).transform.parent);
        // ActivePieux enables the spike collider and spawns one PieuxSound under the trap.
        pieux.SendMessage("ActivePieux");
        Assert.True(spikes.GetComponent<BoxCollider>().enabled);
        Assert.Same(pieux.transform, Assert.Single(Clones("PieuxSound")).transform.parent);
        Enter(spikes, f.P2.TrapsActivator);
        // Touching the raised spikes drops player two to 0 HP.
        Assert.Equal(0, f.P2.HP);
        pieux.SendMessage("DesactivePieux");
        // DesactivePieux turns the collider off, and ChangeBoolAnim clears IsActive.
        pieux.SendMessage("ChangeBoolAnim");
        Assert.False(spikes.GetComponent<BoxCollider>().enabled);
        Assert.False(anim.GetBool("IsActive"));

        var parts = Plate(true, true, true, true);
        Assert.False(parts.trapdoor.GetBool("IsActive"));
        // Player one's action collider on the plate sets the trapdoor's IsActive and releases the
        // rock body from kinematic.
        Enter(parts.plate, MakeAction(f.P1).gameObject);
        Steps(1);
        Assert.True(parts.trapdoor.GetBool("IsActive"));
        Assert.False(parts.rock.GetComponent<Rigidbody>().isKinematic);
        Host.Run(0.25f);
        // With x = 2 and TimeRotation 60, the ball reads -32 degrees at 0.25 s and is back within
        // ±4 degrees by 1 s.
        Assert.Equal(-32, Mathf.DeltaAngle(0, parts.ball.transform.eulerAngles.x), 1);
        Host.Run(0.75f);
        Assert.InRange(Mathf.DeltaAngle(0, parts.ball.transform.eulerAngles.x), -4, 4);
        Host.Run(1);
        // By 2 s there are 13 arrows. Arrow i sits at y 1, z 4 - 2i (arrow 0 at z 4, arrow 12 at z
        // -20), and each moves at 25 along x.
        var arrows = Clones("Fleche");
        Assert.Equal(13, arrows.Length);
        for (int i = 0; i < 13; i++)
        {
            Assert.Equal(new Vector3(0, 1, 4 - 2 * i), Vector3.Scale(arrows[i].transform.position, new Vector3(0, 1, 1)));
            Assert.Equal(new Vector3(25, 0, 0), arrows[i].GetComponent<Rigidbody>().velocity);
        }
        // The trap object is still alive at 2 s and gone by 3.1 s, with DelayDestroy set to 3.
        Assert.True(parts.rock);
        Host.Run(1.1f);
        Assert.False(parts.rock);
        NoErrors();
    }

    // A pressure plate wired to a trap with the kinds ticked; the trap holds the arrow wall, the ball and the trapdoor.
    static (GameObject plate, GameObject rock, GameObject ball, Animator trapdoor) Plate(bool rock, bool arrows, bool ball, bool trapdoor)
    {
        var trap = Make("Trap", null, typeof(Rigidbody));
        trap.GetComponent<Rigidbody>().isKinematic = true;
        var action = trap.AddComponent<TrapAction>();
        // Each kind field is set by its name from the tuple.
        foreach (var (kind, on) in new[] { ("roche", rock), ("fleche", arrows), ("boulet", ball), ("trape", trapdoor) }) Set(action, kind, on);
        Set(action, "DelayDestroy", 3f);
        var wall = Make("ArrowWall", trap.transform).AddComponent<TrapWallArrow>();
        var spawn = Make("Spawn", wall.transform);
        spawn.transform.position = new Vector3(7, 1, 30);
        Set(wall, "SpawnFleche", spawn);
        Set(wall, "PrefabFleche", Prefab("Fleche", typeof(Rigidbody)));
        Set(wall, "DelayFleche", 0.1f);
        var boulet = Make("Ball", trap.transform).AddComponent<ScriptBoulet>();
        boulet.x = 2;
        Set(boulet, "TimeRotation", 60f);
        var door = Make("Trapdoor", trap.transform);
        door.AddComponent<Animator>();
        door.AddComponent<ScriptTrape>();
        var plate = Trigger("Plate", "Untagged");
        plate.SetActive(false);
        Set(plate.AddComponent<ScriptsFile>(), "ObjectFile", trap);
        trap.SetActive(true);
        plate.SetActive(true);
        Steps(1);
        return (plate, trap, boulet.gameObject, door.GetComponent<Animator>());
    }

    [Theory]
    [InlineData(true, false, false)]
    [InlineData(false, true, false)]
    [InlineData(false, false, true)]
    public void APlateStartsOnlyTheTickedKindsAndOnlyForThePlayersAction(bool rock, bool arrows, bool ball)
    {
        var f = Heroes();
        var parts = Plate(rock, arrows, ball, false);
        var other = Trigger("Other", "Untagged");
        // A trigger other than the action collider starts nothing, so the rock stays kinematic.
        Enter(parts.plate, other);
        Steps(10);
        Assert.True(parts.rock.GetComponent<Rigidbody>().isKinematic);
        var action = MakeAction(f.P1).gameObject;
        Enter(parts.plate, action);
        Steps(20);
        Assert.Equal(!rock, parts.rock.GetComponent<Rigidbody>().isKinematic);
        // With fleche ticked, 20 steps give three arrow clones; with it off, none.
        Assert.Equal(arrows ? 3 : 0, Clones("Fleche").Length);
        Assert.Equal(ball, parts.ball.transform.eulerAngles.x != 0);
        NoErrors();
    }
}
