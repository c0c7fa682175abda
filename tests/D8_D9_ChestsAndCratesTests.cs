/*
 * Covers chests (ScriptsTonneau) and crates (destroyCaisse). A hit from either sword or bolt sets
 * the chest's Open bool and moves the hitter's camera. About 50 steps later, loot clones rolled
 * from the chest's table appear inactive near it, their fall effect appears 10 units above them,
 * and then they are shown; a second hit spawns nothing more. A hit crate spawns a break effect and
 * its loot, then frees its pieces, which keep full scale, shrink and are destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static DungeonParts;
using static HeroFixture;

public class D8_D9_ChestsAndCratesTests : StandinTest
{
    // A loot item prefab with its drop rate; a chest's items are inactive, so that its drops wait to be shown.
    static GameObject Item(string name, float rate, bool shown = false)
    {
        var item = Prefab(name);
        item.AddComponent<Gestion_Stuff>().m_fTauxDrops = rate;
        item.SetActive(shown);
        return item;
    }

    /// <summary>
    /// Reads the chest's go field and drops its null entries, so only spawned loot is counted.
    /// </summary>
    static GameObject[] Drops(ScriptsTonneau chest) => Get<GameObject[]>(chest, "go").Where(g => g != null).ToArray();

    static ScriptsTonneau Chest(int max, params GameObject[] table)
    {
        var go = Trigger("Chest", "Untagged");
        // Loot is expected within x 15–24 and z 5–14, around this position.
        go.transform.position = new Vector3(20, 0, 10);
        go.SetActive(false);
        go.AddComponent<Animator>();
        var chest = go.AddComponent<ScriptsTonneau>();
        Set(chest, "m_TabGoLootPossible", table);
        Set(chest, "m_iLootMax", max);
        Set(chest, "Particules", Prefab("OpenFX"));
        Set(chest, "ParticulesFallLoot", Prefab("FallFX"));
        go.SetActive(true);
        return chest;
    }

    // The hit of player n's sword (1, 2) or bolt (3, 4).
    static GameObject Weapon(HeroFixture f, int hit) =>
        hit <= 2 ? f.Heroes[hit - 1].SwordHitBox : Object.Instantiate(f.Heroes[hit - 3].Bolt);

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void D8_AHitChestOpensDropsItsLootAfterASecondThenItsFallEffectsAndShowsIt(int hit)
    {
        var f = Heroes(2);
        var chest = Chest(3, Item("Sword", 100), Item("Bow", 0));
        Steps(2);
        // (hit - 1) % 2 maps hits 1 and 3 to the first hero's camera and 2 and 4 to the second's.
        var cam = f.Heroes[(hit - 1) % 2].CameraObject.transform;
        var at = cam.position;
        Enter(chest.gameObject, Weapon(f, hit));
        Assert.True(chest.GetComponent<Animator>().GetBool("Open"));
        Assert.NotEqual(at, cam.position);
        // No loot after 48 steps, one item after 51.
        Steps(48);
        Assert.Empty(Drops(chest));
        Steps(3);
        var loot = Assert.Single(Drops(chest));
        Assert.Equal("Sword(Clone)", loot.name);
        Assert.False(loot.activeSelf);
        Assert.InRange(loot.transform.position.x, 15, 24);
        Assert.InRange(loot.transform.position.z, 5, 14);
        Assert.Same(chest.transform, Assert.Single(Clones("OpenFX")).transform.parent);
        // This second hit leaves a single OpenFX and a single drop at the end.
        Enter(chest.gameObject, Weapon(f, hit));
        Steps(23);
        Assert.Empty(Clones("FallFX"));
        Steps(3);
        // The fall effect appears between 23 and 26 steps after the second hit, 10 units above the
        // loot, while the loot is still hidden.
        Assert.Equal(loot.transform.position + new Vector3(0, 10, 0), Assert.Single(Clones("FallFX")).transform.position);
        Assert.False(loot.activeSelf);
        Steps(25);
        Assert.True(loot.activeSelf);
        Assert.Single(Clones("OpenFX"));
        Assert.Single(Drops(chest));
        NoErrors();
    }

    [Theory]
    [InlineData(2, new[] { 100f, 100f, 100f }, new[] { "A", "B" })] // no more than the chest holds
    [InlineData(3, new[] { 0f, 100f, 0f }, new[] { "B" })]           // only the items whose roll is under their rate
    [InlineData(3, new[] { 0f, 0f, 1f }, new[] { "C" })]             // rolled again until something drops
    [InlineData(3, new[] { 0f, 0f }, new string[0])]                 // nothing can drop: the chest opens empty
    public void TheChestDropsByTheRatesOfItsTable(int max, float[] rates, string[] dropped)
    {
        var f = Heroes();
        // Items are named A, B, C… in table order, with the given rates.
        var chest = Chest(max, rates.Select((r, i) => Item(((char)('A' + i)).ToString(), r)).ToArray());
        Steps(1);
        Enter(chest.gameObject, f.P1.SwordHitBox);
        Host.Run(2.1f);
        Assert.Equal(dropped.Select(n => n + "(Clone)"), Drops(chest).Select(g => g.name));
        Assert.Equal(dropped.Length, Clones("FallFX").Length);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(4)]
    public void D9_AHitCrateBreaksScattersItsPiecesThatShrinkAwayAndRollsLoot(int hit)
    {
        var f = Heroes(2);
        // The loot table of f.Loot is replaced by a single shown Potion at rate 100.
        Set(f.Loot, "m_pTabLoot", new[] { Item("Potion", 100, true) });
        var crate = Trigger("Crate", "Untagged");
        crate.transform.position = new Vector3(-6, 0, 8);
        crate.SetActive(false);
        crate.AddComponent<destroyCaisse>();
        var pieces = Enumerable.Range(0, 3).Select(i => Make("Piece" + i, crate.transform, typeof(Rigidbody), typeof(BoxCollider))).ToArray();
        crate.SetActive(true);
        Steps(2);
        Assert.All(pieces, p => Assert.True(p.GetComponent<Rigidbody>().isKinematic));
        Enter(crate, Weapon(f, hit));
        // One hit puts the break effect under the crate and the potion at its position, and turns
        // the crate collider off.
        Assert.Same(crate.transform, Assert.Single(Clones("CrateBreak")).transform.parent);
        Assert.Equal(crate.transform.position, Assert.Single(Clones("Potion")).transform.position);
        Assert.False(crate.GetComponent<BoxCollider>().enabled);
        foreach (var p in pieces)
        {
            // Each piece is unparented, made non-kinematic, loses its collider and is marked
            // Dying.
            Assert.Null(p.transform.parent);
            Assert.False(p.GetComponent<Rigidbody>().isKinematic);
            Assert.False(p.GetComponent<BoxCollider>().enabled);
            Assert.True(p.GetComponent<DestroyScalable>().Dying);
        }
        // Pieces keep full scale at 2.9 s, shrink to 0.2–0.5 by 3.9 s and are destroyed by 5.4 s.
        Host.Run(2.9f);
        Assert.All(pieces, p => Assert.Equal(Vector3.one, p.transform.localScale));
        Host.Run(1);
        Assert.All(pieces, p => Assert.InRange(p.transform.localScale.x, 0.2f, 0.5f));
        Host.Run(1.5f);
        Assert.All(pieces, p => Assert.False(p));
        NoErrors();
    }
}
