/*
 * Covers the skeleton spawner and the totem. Spawner builds a trigger SpawnerSquelette at (10, 0,
 * 10) that clones a soldier prefab in waves. The test kills each wave with spike hits and counts
 * the clones under the spawner. Totem builds a Totem with a SpellSpot child and a SpellDamages
 * spell prefab, and feeds it trigger enters from the heroes.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroFixture;

public class E5_E6_SpawnerAndTotemTests : StandinTest
{
    static GameObject Spawner(HeroFixture f, int waves, int perWave)
    {
        // The prefab soldier sits under the fixture's prefab holder, named Soldier so it can be
        // found for m_GoSpawn; with 25 vita one spike hit kills a clone.
        Enemy.Make(f, false, Vector3.zero, f.Prefabs.transform, vita: 25);
        var go = Make("Spawner", null);
        go.transform.position = new Vector3(10, 0, 10);
        go.AddComponent<BoxCollider>().isTrigger = true;
        var s = go.AddComponent<SpawnerSquelette>();
        Set(s, "m_GoSpawn", f.Prefabs.transform.Find("Soldier").gameObject);
        Set(s, "m_fTimerSpawn", 1f);
        Set(s, "m_iNombreSpawn", waves);
        Set(s, "m_fEnemiVague", perWave);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void TheSpawnerSendsAWaveEachTimeTheLastIsDeadThenRemovesItself()
    {
        var f = Build(1);
        var spawner = Spawner(f, 2, 3);
        // The first wave comes between step 49 and step 51: three soldiers, each parented to the
        // spawner at its position.
        Steps(49);
        Assert.Equal(0, spawner.transform.childCount);
        Steps(2);
        var wave = Clones("Soldier");
        Assert.Equal(3, wave.Length);
        Assert.All(wave, s => Assert.Same(spawner.transform, s.transform.parent));
        Assert.All(wave, s => Assert.Equal(new Vector3(10, 0, 10), s.transform.position));
        // With one soldier of the wave still alive no new wave comes in 300 steps; once it dies,
        // 300 steps bring the second wave of three.
        foreach (var s in wave.Skip(1)) Enemy.Of(s).Hit(Trigger("Spikes", "Pieux"));
        Steps(300);
        Assert.Single(Clones("Soldier"));
        Enemy.Of(wave[0]).Hit(Trigger("Spikes", "Pieux"));
        Steps(300);
        Assert.Equal(3, spawner.transform.childCount);
        // Both waves spent, destroying the last soldiers lets the spawner destroy itself, and no
        // more soldiers appear.
        foreach (var s in Clones("Soldier")) Object.Destroy(s);
        Steps(2);
        Assert.False(spawner);
        Assert.Empty(Clones("Soldier"));
        NoErrors();
    }

    static (Totem, GameObject spot) Totem(HeroFixture f)
    {
        var go = Make("Totem", null);
        go.transform.position = new Vector3(0, 0, 20);
        var spot = Make("SpellSpot", go.transform);
        var t = go.AddComponent<Totem>();
        // The spot is expected hidden until the totem has a target.
        Set(t, "Spell", f.Prefab("TotemSpell", typeof(SpellDamages)));
        Set(t, "SpellSpot", spot);
        go.SetActive(true);
        return (t, spot);
    }

    [Fact]
    public void TheTotemShootsAtTheFirstPlayerInRangeUntilItLeaves()
    {
        var f = Build(2);
        var (totem, spot) = Totem(f);
        Steps(2);
        Assert.False(spot.activeSelf);
        // P1's traps activator and root and P2's root all enter at once; the first spell faces -z
        // from the totem, toward P1 at the origin.
        totem.SendMessage("OnTriggerEnter", Enemy.C(f.P1.TrapsActivator));
        totem.SendMessage("OnTriggerEnter", Enemy.C(f.P1.Root));
        totem.SendMessage("OnTriggerEnter", Enemy.C(f.P2.Root));
        Assert.True(spot.activeSelf);
        Steps(155);
        var spells = Clones("TotemSpell");
        // Three spells in 155 steps, each leaving from the totem at z 20.
        Assert.Equal(3, spells.Length);
        Assert.Equal(new Vector3(0, 0, 20), spells[0].transform.position);
        Assert.Equal(-1, spells[0].transform.forward.z, 3);
        // P1 at z -11 is out of range: the spot goes off and nothing fires for 100 steps, though
        // P2 entered before and never left.
        f.P1.Root.transform.position = new Vector3(0, 0, -11);
        Steps(1);
        Assert.False(spot.activeSelf);
        Steps(100);
        Assert.Equal(3, Clones("TotemSpell").Length);
        // Only a new enter from P2 restarts fire, within 51 steps, aimed along (4, 0, -20).
        totem.SendMessage("OnTriggerEnter", Enemy.C(f.P2.Root));
        Steps(51);
        Assert.Equal(4, Clones("TotemSpell").Length);
        Assert.InRange(Vector3.Angle(new Vector3(4, 0, -20), Clones("TotemSpell").Last().transform.forward), 0, 0.1f);
        NoErrors();
    }
}
