/*
 * Checks how enemies take damage through Enemy.Hit, with the hero's sword hit box, cloned bolts
 * and triggers tagged Helice or Pieux. The tests read Vita, the immunity after each hit and the
 * shake of the hitting player's camera. They also check the SwordImpact and Hit effects, and on
 * death the disabled AI and colliders, then the ragdoll bones that detach, shrink and vanish. Last
 * come the boss summon count and the loot roll; damage by weapon tag and player is set out in the
 * theory table.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroFixture;

public class E4_EnemyHitsTests : StandinTest
{
    [Fact]
    public void HitsWearTheSoldierDownThenItsRagdollFallsApartAndIsRemoved()
    {
        var f = Build(1);
        var e = Enemy.Make(f, false, new Vector3(0, 0, 3));
        Steps(2);
        var cam = f.P1.CameraObject.transform.position;
        // A sword hit takes 100 to 85, moves the player's camera, parents a SwordImpact clone to
        // the body and spawns one Hit effect; a second hit straight away changes nothing.
        e.Hit(f.P1.SwordHitBox);
        Assert.Equal(85, e.Vita);
        Assert.NotEqual(cam, f.P1.CameraObject.transform.position);
        Assert.Equal(e.Body.transform, Clones("SwordImpact").Single().transform.parent);
        Assert.Single(Clones("Hit"));
        e.Hit(f.P1.SwordHitBox);
        Assert.Equal(85, e.Vita);
        // Each weapon waits 26 steps so the previous hit's immunity is over; the four hits take 80
        // in all, from 85 to 5.
        foreach (var weapon in new[] { Object.Instantiate(f.P1.Bolt), Trigger("Blade", "Helice"), Trigger("Spikes", "Pieux"), f.P1.SwordHitBox })
        {
            Steps(26);
            e.Hit(weapon);
        }
        Assert.Equal(5, e.Vita);
        Assert.True(e.Root.GetComponent<Skeleton_Soldier>().enabled);
        // The attack box is switched on before the killing bolt so that death can be seen turning
        // it off.
        e.AttackTrigger.SetActive(true);
        Steps(26);
        e.Hit(Object.Instantiate(f.P1.Bolt));
        // The killing bolt takes Vita from 5 to -10, below zero.
        Assert.Equal(-10, e.Vita);

        // Death turns off the soldier AI and agent, makes the root kinematic, disables every
        // collider on root, body and look-at, spawns one PartiMort and starts the root's
        // DestroyScalable.
        Assert.False(e.Soldier.enabled);
        Assert.False(e.Agent.enabled);
        Assert.True(e.Root.GetComponent<Rigidbody>().isKinematic);
        Assert.All(new[] { e.Root, e.Body, e.LookAt }.SelectMany(g => g.GetComponents<Collider>()), c => Assert.False(c.enabled));
        Assert.False(e.AttackTrigger.activeSelf);
        Assert.Single(Clones("PartiMort"));
        Assert.True(e.Root.GetComponent<DestroyScalable>().Dying);
        // One step later the rig has lost its Animator, AnimationAttackAI and children; each bone
        // is unparented, non-kinematic and dying, so it falls freely.
        Steps(1);
        Assert.Null(e.Rig.GetComponent<Animator>());
        Assert.Null(e.Rig.GetComponent<AnimationAttackAI>());
        Assert.Equal(0, e.Rig.transform.childCount);
        var bone = e.Bones[0];
        Assert.Null(bone.transform.parent);
        Assert.False(bone.GetComponent<Rigidbody>().isKinematic);
        Assert.True(bone.GetComponent<DestroyScalable>().Dying);
        var at = bone.transform.position;
        Steps(140);
        Assert.NotEqual(at, bone.transform.position);
        // Bones keep full scale for 140 steps, then shrink: 20 steps further on they are between
        // half and full size.
        Assert.Equal(Vector3.one, bone.transform.localScale);
        Steps(20);
        Assert.InRange(bone.transform.localScale.x, 0.5f, 0.99f);
        // A hit on the dead enemy changes nothing; 120 more steps remove both the bone and the
        // root.
        e.Hit(f.P1.SwordHitBox);
        Assert.Equal(-10, e.Vita);
        Steps(120);
        Assert.False(bone);
        Assert.False(e.Root);
        NoErrors();
    }

    [Theory]
    [InlineData(false, 1, "Sword", 30)]
    [InlineData(false, 2, "Sword", 30)]
    [InlineData(false, 1, "Carreau", 45)]
    [InlineData(false, 2, "Carreau", 30)]
    [InlineData(false, 1, "Helice", 25)]
    [InlineData(false, 1, "Pieux", 25)]
    [InlineData(false, 1, "Untagged", 0)]
    [InlineData(true, 1, "Sword", 30)]
    [InlineData(true, 2, "Sword", 30)]
    [InlineData(true, 1, "Carreau", 45)]
    [InlineData(true, 2, "Carreau", 30)]
    [InlineData(true, 1, "Helice", 25)]
    [InlineData(true, 1, "Pieux", 25)]
    [InlineData(true, 1, "SwordAI", 0)]
    public void DamageFollowsWeaponAndPlayerWithHalfASecondOfImmunity(bool wizard, int n, string tag, float damage)
    {
        var f = Build(2);
        var e = Enemy.Make(f, wizard, new Vector3(0, 0, 5));
        var h = f.Heroes[n - 1];
        Steps(2);
        // Melee and ranged stats are set to 2 and 3 for both players, which per the table gives
        // player one's bolt 45 against player two's 30; the other tags give the same damage for
        // either player.
        PlayerManager.Player1.AttaqueCac = PlayerManager.Player2.AttaqueCac = 2;
        PlayerManager.Player1.AttaqueDistance = PlayerManager.Player2.AttaqueDistance = 3;
        var weapon = tag == "Sword" ? h.SwordHitBox : tag == "Carreau" ? Object.Instantiate(h.Bolt) : Trigger("Weapon", tag);
        e.Hit(weapon);
        Assert.Equal(100 - damage, e.Vita);
        e.Hit(weapon);
        Steps(24);
        e.Hit(weapon);
        // Hits straight away and after 24 steps are both ignored, and the one after the 25th step
        // lands; for zero-damage tags the factor of 3 changes nothing, as 100 stays 100.
        Assert.Equal(100 - (damage > 0 ? 1 : 3) * damage, e.Vita);
        Steps(1);
        e.Hit(weapon);
        Assert.Equal(100 - 2 * damage, e.Vita);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void SwordsShakeTheirPlayersCameraAtEachHitAndBoltsOncePerHalfSecond(int n)
    {
        var f = Build(2);
        // Six soldiers spaced along x, so each bolt hits a fresh enemy whose immunity plays no
        // part.
        var enemies = Enumerable.Range(0, 6).Select(i => Enemy.Make(f, false, new Vector3(10 * i, 0, 5))).ToArray();
        var h = f.Heroes[n - 1];
        var cam = h.CameraObject.transform;
        Steps(2);
        // Shakes hits once, asserts that the other player's camera did not move and reports
        // whether this player's camera did.
        bool Shakes(Enemy e, GameObject weapon)
        {
            var before = cam.position;
            var other = f.Heroes[2 - n].CameraObject.transform.position;
            e.Hit(weapon);
            Assert.Equal(other, f.Heroes[2 - n].CameraObject.transform.position);
            return before != cam.position;
        }
        // Swords shake on each hit even back to back, and the bolt straight after does not, nor
        // the bolt 6 steps later; 24 steps after the first bolt one shakes, and the next, one step
        // later, does not though it still deals damage.
        Assert.True(Shakes(enemies[0], h.SwordHitBox));
        Assert.True(Shakes(enemies[1], h.SwordHitBox));
        Assert.False(Shakes(enemies[2], Object.Instantiate(h.Bolt)));
        Steps(6);
        Assert.False(Shakes(enemies[5], Object.Instantiate(h.Bolt)));
        Steps(18);
        Assert.True(Shakes(enemies[3], Object.Instantiate(h.Bolt)));
        Steps(1);
        Assert.False(Shakes(enemies[4], Object.Instantiate(h.Bolt)));
        Assert.True(enemies[4].Vita < 100);
        Assert.False(ControllerJ1.CameraShaking || ControllerJ2.CameraShaking);
        NoErrors();
    }

    [Fact]
    public void ADeadBossSummonLowersTheCountAndEachHitRollsTheLoot()
    {
        // The loot table holds one item with a drop rate of 100 and a LootUI child, so a roll
        // always drops.
        var f = Build(1, before: g =>
        {
            var loot = g.Prefab("Loot", typeof(Gestion_Stuff));
            loot.GetComponent<Gestion_Stuff>().m_fTauxDrops = 100;
            HeroFixture.Make("LootUI", loot.transform);
            Set(g.Loot, "m_pTabLoot", new[] { loot });
        });
        var e = Enemy.Make(f, true, new Vector3(0, 0, 5), vita: 25);
        // A boss summon with the static count at 4: the killing spike hit (25 on 25 vita) lowers
        // it to 3 and disables the wizard.
        e.Hits.m_bInvocBoss = true;
        GestionBoss.SkeletonPresent = 4;
        Steps(2);
        e.Hit(Trigger("Spikes", "Pieux"));
        Assert.Equal(3, GestionBoss.SkeletonPresent);
        Assert.False(e.Wizard.enabled);
        Assert.True(e.Bones[1].GetComponent<DestroyScalable>().Dying);
        var loot = Assert.Single(Clones("Loot"));
        // The loot lands at the body; a non-lethal blade hit on another soldier drops a second
        // one, as each hit rolls.
        Assert.Equal(e.Body.transform.position, loot.transform.position);
        var other = Enemy.Make(f, false, new Vector3(5, 0, 5));
        Steps(2);
        other.Hit(Trigger("Blade", "Helice"));
        Assert.Equal(2, Clones("Loot").Length);
        NoErrors();
    }
}
