/*
 * These tests build two heroes and deliver blows, heals and traps by sending trigger messages to a
 * hero's damage or trap-activator collider. They then advance frames with Steps and check HP,
 * controller state, lives text, the health bar and the effects that were cloned in. Each theory
 * runs once per player, and the helpers keep the hit-then-step rhythm short.
 */
using UnityEngine;
using Xunit;
using static HeroFixture;

public class P6_DamageAndDeathTests : StandinTest
{
    /// <summary>
    /// Any n other than 1 reads the second controller.
    /// </summary>
    static string State(int n) => n == 1 ? ControllerJ1.CurrentState.ToString() : ControllerJ2.CurrentState.ToString();

    static Collider Hit(Hero h, string tag, GameObject from = null)
    {
        // With no object given, a fresh trigger named "Hit" carrying the tag is built; passing one
        // lets a test reuse a potion or a specific hero's weapon hitbox.
        var c = (from ?? Trigger("Hit", tag)).GetComponent<Collider>();
        h.Degat.SendMessage("OnTriggerStay", c);
        return c;
    }

    static GameObject With<T>(string name, string tag = "Untagged") where T : Component
    {
        var go = Trigger(name, tag);
        go.AddComponent<T>();
        return go;
    }

    static void AssertBar(Hero h, float fill, float red, float green)
    {
        // Each value is compared to three decimal places.
        Assert.Equal(fill, h.Health.fillAmount, 3);
        Assert.Equal(red, h.Health.color.r, 3);
        Assert.Equal(green, h.Health.color.g, 3);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void HitsHealsAndTrapsChangeHealthAndDeathTakesALifeThenRespawns(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        Steps(2);
        var sword = Hit(h, "SwordAI");
        // A sword hit takes 10 (100 to 90) and deactivates the sword's object.
        Assert.Equal(90, h.HP);
        Assert.False(sword.gameObject.activeSelf);
        Hit(h, "Laser");
        // A laser right after the sword does nothing, but after 26 frames the next one lands for
        // 50 (90 to 40).
        Assert.Equal(90, h.HP);
        Steps(26);
        Assert.True(h.HitOverlay.color.a > 0);
        Hit(h, "Laser");
        Assert.Equal(40, h.HP);
        Steps(1);
        // At 40 HP the bar fills to 0.4 and turns red 1, green 0.8.
        AssertBar(h, 0.4f, 1, 0.8f);

        var potion = Trigger("Potion", "Potion");
        potion.AddComponent<Gestion_Stuff>();
        new GameObject("PotionUI").transform.SetParent(potion.transform);
        Hit(h, "Potion", potion);
        Steps(1);
        // The potion heals 50 (40 to 90): the bar goes to 0.9 with red 0.2, green 1, the potion is
        // destroyed, and one heal clone is parented under the damage object.
        Assert.Equal(90, h.HP);
        AssertBar(h, 0.9f, 0.2f, 1);
        Assert.False(potion);
        Assert.Single(Clones("PotionFX"));
        Assert.Equal(h.Degat.transform, Clones("Heal")[0].transform.parent);

        Steps(25);
        var spell = With<SpellDamages>("Fireball");
        spell.SendMessage("OnTriggerEnter", h.TrapsActivator.GetComponent<Collider>());
        Steps(1);
        // After 25 frames the fireball takes 20 (90 to 70) and destroys itself.
        Assert.Equal(70, h.HP);
        Assert.False(spell);

        With<Pieux>("Spikes").SendMessage("OnTriggerEnter", h.TrapsActivator.GetComponent<Collider>());
        Steps(1);
        // Spikes kill from 70; the hero goes Dead, the lives text reads 2, the skeleton is hidden,
        // and the body turns kinematic.
        Assert.Equal("Dead", State(n));
        Assert.Equal("2", f.Lives.text);
        Assert.False(h.Skeleton.activeSelf);
        Assert.True(h.Body.isKinematic);
        Assert.Single(Clones("DeadFX"));
        Assert.Single(Clones("SkeletonExplosion"));
        Assert.True(Assert.Single(UnityEngine.Object.FindObjectsOfType<DestroyScalable>()).Dying);
        // The "Death" clone is only expected for player 1.
        if (n == 1) Assert.Single(Clones("Death"));
        AssertBar(h, 0, 1, 0);
        Hit(h, "Potion", potion);
        // A heal delivered while dead leaves HP at 0.
        Assert.Equal(0, h.HP);

        Steps(150);
        Assert.Equal("Resurrecting", State(n));
        // HP climbs during resurrection, and 110 frames later the hero is Alive at 100 with
        // physics back on.
        Assert.InRange(h.HP, 30, 40);
        Steps(110);
        Assert.Equal("Alive", State(n));
        Assert.Equal(100, h.HP);
        Assert.True(h.Skeleton.activeSelf);
        Assert.False(h.Body.isKinematic);
        Assert.Single(Clones("RezFX"));
        NoErrors();
    }

    [Theory]
    [InlineData(1, 1, "0", false)]
    [InlineData(2, 0, "0", true)]
    public void ADeathWithNoLifeLeftIsADefeat(int n, int lives, string left, bool defeat)
    {
        // Player 1 with one life spends it and is not defeated, while player 2 with none left
        // causes a defeat; both leave the text at "0".
        var f = Build(2, lives);
        Steps(1);
        f.Heroes[n - 1].HP = 0;
        Steps(1);
        Assert.Equal(left, f.Lives.text);
        Assert.Equal(defeat, Statics.Defaite);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void InVersusOnlyTheOtherPlayersWeaponsHurtAndADeathEndsTheGame(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var other = f.Heroes[2 - n];
        Steps(1);
        // Versus mode is switched on only after the first frame.
        Statics.pvp = true;
        Hit(h, "Sword", h.SwordHitBox);
        Assert.Equal(100, h.HP);
        Hit(h, "Sword", other.SwordHitBox);
        // Only the other hero's sword hurts (10), and after 26 frames only the other hero's bolt
        // does (20, 90 to 70).
        Assert.Equal(90, h.HP);
        Steps(26);
        Hit(h, "Carreau", UnityEngine.Object.Instantiate(h.Bolt));
        Assert.Equal(90, h.HP);
        Hit(h, "Carreau", UnityEngine.Object.Instantiate(other.Bolt));
        Assert.Equal(70, h.HP);
        h.HP = 0;
        Steps(300);
        Assert.True(Statics.Victoire);
        // The surviving player's victory flag is set and the dead hero's is not.
        Assert.True(n == 1 ? Statics.victoirej2 && !Statics.victoirej1 : Statics.victoirej1 && !Statics.victoirej2);
        Assert.Equal("Resurrecting", State(n));
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ASkeletonInReachTurnsToTheNearerPlayer(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var other = f.Heroes[2 - n];
        Steps(1);
        var enemies = Make("Enemies", null);
        var skeleton = Trigger("Soldier", "Skeleton", enemies.transform);
        // The skeleton sits under an "Enemies" parent, one unit in front of the hero.
        skeleton.transform.position = h.Position + new Vector3(0, 0, 1);
        var soldier = skeleton.AddComponent<Skeleton_Soldier>();
        Hit(h, "Skeleton", skeleton);
        Assert.Same(h.Root, soldier.Target);
        Assert.True(soldier.bTargetting);
        Hit(other, "Skeleton", skeleton);
        // Touching the farther hero keeps the current target; moving the skeleton onto that hero
        // switches it.
        Assert.Same(h.Root, soldier.Target);
        skeleton.transform.position = other.Position;
        Hit(other, "Skeleton", skeleton);
        Assert.Same(other.Root, soldier.Target);
        NoErrors();
    }
}
