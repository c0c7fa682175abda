/*
 * These tests make loot prefabs carrying Gestion_Stuff, then spawn them through GestionLoot or
 * drop them into a hero's pickup trigger. They hold the A pad button to pick an item up and check
 * the stats written to PlayerManager, the inventory icons, the weapon models and the crossbow
 * effect slots. The last test calls the item comparison directly. Pads are indexed from 0, so
 * player n uses pad n - 1.
 */
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static HeroFixture;
using Type = Gestion_Stuff.TypeItem;

public class P7_P8_LootTests : StandinTest
{
    /// <summary>
    /// Each state presses a single button: A to pick up, the left shoulder to switch weapons.
    /// </summary>
    static readonly GamePadState A = new GamePadState(buttons: new GamePadButtons(a: true));
    static readonly GamePadState LB = new GamePadState(buttons: new GamePadButtons(leftShoulder: true));

    /// <summary>
    /// The prefab has a sphere collider, the Loot tag, an "ItemUI" child and Epique quality. The
    /// drop rate defaults to 100, and the attack goes to the melee or ranged stat by type, with
    /// speed 2 and the given weapon id.
    /// </summary>
    static Gestion_Stuff Item(HeroFixture f, string name, Type type, float attack, int id = 0, float rate = 100, bool three = false, bool cone = false)
    {
        var go = f.Prefab(name, typeof(SphereCollider));
        go.tag = "Loot";
        new GameObject("ItemUI").transform.SetParent(go.transform, false);
        var g = go.AddComponent<Gestion_Stuff>();
        g.ItemIs = type;
        g.SetQualiteItem = Gestion_Stuff.QualiteItem.Epique;
        g.m_fTauxDrops = rate;
        g.Img_Inventaire = new Sprite();
        g.is3Carreaux = three;
        g.isCone = cone;
        Set(g, type == Type.Cac ? "AttaqueCac" : "AttaqueDistance", attack);
        Set(g, "AttaqueSpeed", 2f);
        Set(g, "IdWeapon", id);
        return g;
    }

    /// <summary>Drops a clone of the item at the given distance in front of the hero and has it enter the pickup trigger.</summary>
    static Gestion_Stuff Drop(Hero h, Gestion_Stuff prefab, float distance)
    {
        var item = Object.Instantiate(prefab.gameObject, h.Position + new Vector3(0, 0, distance), Quaternion.identity);
        h.Pickup.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        return item.GetComponent<Gestion_Stuff>();
    }

    /// <summary>
    /// Any n other than 1 reads player 2's stats.
    /// </summary>
    static PlayerManager.Player Stats(int n) => n == 1 ? PlayerManager.Player1 : PlayerManager.Player2;

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ALootedSwordIsPickedUpWithAAndBecomesTheHerosSword(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        // With a drop rate of 0, "Rusty" must never spawn, so only "Blade" appears.
        var none = Item(f, "Rusty", Type.Cac, 9, rate: 0);
        var sword = Item(f, "Blade", Type.Cac, 5, id: 2);
        Set(f.Loot, "m_pTabLoot", new[] { none.gameObject, sword.gameObject });
        Steps(2);
        var spot = new GameObject("Spot").transform;
        spot.position = h.Position + new Vector3(0, 0, 2);
        GestionLoot.SpawnLoot(spot);
        Assert.Empty(Clones("Rusty"));
        var item = Assert.Single(Clones("Blade"));
        Steps(1);
        var effect = Assert.Single(Clones("Epique"));
        Assert.Equal(f.Stuff.ParticleLoot, effect.transform.parent);
        // The quality effect is placed under the particle parent at the hero's x, height -5 and z
        // 2.
        Assert.Equal(new Vector3(h.Position.x, -5, 2), effect.transform.position);

        h.Pickup.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        Hold((PlayerIndex)(n - 1), A);
        // Holding A copies attack 5, speed 2 and id 2, sets the sword icon, disables the collider
        // and removes the effect.
        Assert.Equal((5f, 2f, 2), (Stats(n).AttaqueCac, Stats(n).AttaqueSpeed, Stats(n).IdWeapon));
        Assert.Same(sword.Img_Inventaire, h.SwordIcon.sprite);
        Assert.False(item.GetComponent<Collider>().enabled);
        Assert.Empty(Clones("Epique"));
        Steps(10);
        // After 10 frames the item has flown to within a unit of the hero and shrunk below half
        // size; 20 frames later it is destroyed, and sword model 2 replaces model 0.
        Assert.True(Vector3.Distance(item.transform.position, h.Position) < 1);
        Assert.True(item.transform.localScale.x < 0.5f);
        Steps(20);
        Assert.False(item);
        Assert.True(h.Swords[2].activeSelf);
        Assert.False(h.Swords[0].activeSelf);
        GestionLoot.SpawnLoot(spot);
        // The destroyed item no longer counts, so a new spawn leaves exactly one Blade.
        Assert.Single(Clones("Blade"));
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ThePickupKeepsTheNearestItemInReach(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        Steps(1);
        // Each item's attack equals its distance, so the 1 picked up proves the nearest of 1, 5
        // and 3 was targeted.
        foreach (var d in new[] { 1, 5, 3 }) Drop(h, Item(f, "Item" + d, Type.Cac, d), d);
        Steps(2);
        Hold((PlayerIndex)(n - 1), A);
        Assert.Equal(1f, Stats(n).AttaqueCac);
        // Left in reach at 5 and 3, then 6, 4 and 2 come; 2 leaves again.

        Steps(30);
        var left = new[] { 6, 4, 2 }.Select(d => Drop(h, Item(f, "Item" + d, Type.Cac, d), d)).ToArray();
        h.Pickup.SendMessage("OnTriggerExit", left[2].GetComponent<Collider>());
        // With the item at 2 gone, the nearest of 3, 4, 5 and 6 is the one at 3.
        Assert.Same(Clones("Item3")[0], Get<GameObject>(h.Pickup, "TargetItem"));
        NoErrors();
    }

    // A bolt upgrade alone turns on its mode only; both (or neither) turn on both. The effect
    // slots are cone 0, three bolts 1, both 2.
    [Theory]
    [InlineData(1, true, false, 1)]
    [InlineData(2, false, true, 0)]
    [InlineData(2, true, true, 2)]
    public void ACrossbowItemSetsTheBoltUpgradesAndTheirEffect(int n, bool three, bool cone, int fx)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        Steps(1);
        // A ranged item with no id given writes IdWeapon 0.
        var bow = Drop(h, Item(f, "Bow", Type.Distance, 7, three: three, cone: cone), 1);
        Steps(1);
        Hold((PlayerIndex)(n - 1), A);
        Steps(1);
        Assert.Equal((7f, 2f, 0), (Stats(n).AttaqueDistance, Stats(n).AttaqueSpeed, Stats(n).IdWeapon));
        Assert.Equal((three, cone), n == 1 ? (ControllerJ1.is3Carreaux, ControllerJ1.isCone) : (ControllerJ2.is3Carreaux, ControllerJ2.isCone));
        // Exactly one of the three effect slots is active, at index fx.
        Assert.Equal(new[] { fx }, Enumerable.Range(0, 3).Where(i => h.CrossbowFX[i].activeSelf));
        Assert.Same(bow.Img_Inventaire, h.BowIcon.sprite);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ASwordLootedWithTheCrossbowInHandIsTheOneDrawnNext(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var pad = (PlayerIndex)(n - 1);
        Steps(1);
        // The left shoulder swaps to the crossbow; the sword looted then is the one drawn by the
        // next swap.
        Hold(pad, LB);
        Steps(15);
        Drop(h, Item(f, "Blade", Type.Cac, 5, id: 1), 1);
        Hold(pad, A);
        Steps(15);
        Hold(pad, LB);
        Assert.True(h.Swords[1].activeSelf);
        Assert.False(h.Swords[0].activeSelf);
        NoErrors();
    }

    // P8: damage per second is attack x speed; 1 when the player's is at least the item's, 2 when
    // the item's is higher.
    [Theory]
    [InlineData(0, 1, 2f, 3f, 1f, 2)]
    [InlineData(1, 2, 4f, 2f, 1.5f, 1)]
    [InlineData(0, 2, 2f, 1f, 2f, 1)]
    [InlineData(1, 1, 1f, 1f, 2f, 2)]
    public void TheItemComparisonTellsWhoseDamagePerSecondIsHigher(int type, int n, float mine, float attack, float speed, int expected)
    {
        var f = Build(2);
        Steps(1);
        if (n == 1) { PlayerManager.Player1.AttaqueCac = PlayerManager.Player1.AttaqueDistance = mine; }
        else { PlayerManager.Player2.AttaqueCac = PlayerManager.Player2.AttaqueDistance = mine; }
        var item = new PlayerManager.Item { AttaqueCac = attack, AttaqueDistance = attack, AttaqueSpeed = speed };
        // For the first row, the item's 3 x 1 = 3 beats the player's 2, giving 2. For the second,
        // 2 x 1.5 = 3 loses to 4, giving 1. The third row ties at 2 and gives 1.
        Assert.Equal(expected, f.Stuff.AfficheStatsItem(type, n, item));
        // The comparison leaves the player's DPS equal to the attack set above.
        Assert.Equal(mine, Stats(n).DPS);
        NoErrors();
    }
}
