/*
 * Runs the boss fight through its stages and checks when each hand and head can hurt the players.
 * Build sets up heads with 15 health and hands with 30, each with a stun particle, a life bar on
 * the shared UI and a 0.2 hit delay, then fills GestionBoss's fields by name from a table. Until
 * steps the scene until a condition holds and returns the count, so the tests bound how long each
 * boss timer runs. The fight starts when a hero's traps activator touches the boss trigger, and
 * tests can skip ahead by writing m_EtapeBoss.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;
using static HeroFixture;

public class E7_BossTests : StandinTest
{
    // The boss arena: GestionBoss on a trigger, its six parts (middle, right, left and back heads,
    // right and left hands) each a holder with the Head or Hand mesh below it, the slots, shadows,
    // laser, camera point and summon prefab; its UI (DisableImages) is the heroes' shared UI.
    class Arena
    {
        public HeroFixture F;
        public GestionBoss Boss;
        public GameObject[] Parts;
        public Head[] Heads = new Head[3];
        public Hand[] Hands = new Hand[2];
        public GameObject Laser, NextCam;
        public GestionBoss.Etape Stage => Boss.m_EtapeBoss;
    }

    static Arena Build(int players)
    {
        var a = new Arena();
        a.F = HeroFixture.Build(players, before: f =>
        {
            // The shared UI gets the DisableImages the boss uses, disabled, through the fixture's
            // before hook.
            f.UI.AddComponent<DisableImages>().enabled = false;
        });
        var f = a.F;
        var root = Make("Boss", null);
        root.AddComponent<BoxCollider>().isTrigger = true;
        var boss = a.Boss = root.AddComponent<GestionBoss>();
        // At places a named child of the boss root, or of parent, at a world position; Life adds a
        // bar under the UI and hands back its Image.
        GameObject At(string name, float x, float y, float z, Transform parent = null)
        {
            var go = Make(name, parent ?? root.transform);
            go.transform.position = new Vector3(x, y, z);
            return go;
        }
        GameObject Life(out Image bar)
        {
            var life = Make("Life", f.UI.transform, typeof(RectTransform));
            bar = Make("Bar", life.transform, typeof(RectTransform)).AddComponent<Image>();
            return life;
        }
        var sound = f.Prefab("BossHit");
        // Index order is relied on below: 0 middle head, 1 right, 2 left, 3 back head, 4 right
        // hand, 5 left hand.
        a.Parts = new[] { At("HeadM", 0, -10, 15), At("HeadD", 10, -10, 15), At("HeadG", -10, -10, 15), At("HeadBack", 0, -10, 20), At("HandD", 8, 0, 5), At("HandG", -8, 0, 5) };
        for (int i = 0; i < 3; i++)
        {
            var go = Trigger("Head", "Untagged", a.Parts[i].transform);
            go.AddComponent<MeshRenderer>();
            var h = a.Heads[i] = go.AddComponent<Head>();
            h.MaxHealth = 15;
            // Index 0 is the center head, 1 the right one, and 2, with both flags false, the left.
            Set(h, "isCenterHead", i == 0);
            Set(h, "isRightHead", i == 1);
            Set(h, "m_ParticuleStun", Make("Stun", go.transform));
            Set(h, "m_goLife", Life(out var bar));
            Set(h, "m_imgLife", bar);
            Set(h, "DelayHit", 0.2f);
            // An existing prefab is reused by name, so a second head finds the first head's
            // HeadDead and Explosion.
            Set(h, "ParticuleDead", f.Prefabs.transform.Find("HeadDead")?.gameObject ?? f.Prefab("HeadDead"));
            Set(h, "ExplosionBoss", f.Prefabs.transform.Find("Explosion")?.gameObject ?? f.Prefab("Explosion"));
            Set(h, "SoundHit", sound);
        }
        for (int i = 0; i < 2; i++)
        {
            var go = Trigger("Hand", "Untagged", a.Parts[4 + i].transform);
            go.AddComponent<MeshRenderer>();
            var h = a.Hands[i] = go.AddComponent<Hand>();
            h.MaxHealth = 30;
            Set(h, "isMainDroite", i == 0);
            // Each hand's shadow is a child of the boss root at y -0.5 and is set on both the boss
            // and the hand.
            var shadow = At(i == 0 ? "ShadowD" : "ShadowG", 0, -0.5f, 0);
            shadow.AddComponent<MeshRenderer>();
            Set(boss, i == 0 ? "ShadowHandD" : "ShadowHandG", shadow);
            Set(h, "ShadowHand", shadow);
            Set(h, "ParticuleMort", f.Prefabs.transform.Find("HandDead")?.gameObject ?? f.Prefab("HandDead"));
            Set(h, "m_ParticuleStun", Make("Stun", go.transform));
            Set(h, "m_goLife", Life(out var bar));
            Set(h, "m_imgLife", bar);
            Set(h, "DelayHit", 0.2f);
            Set(h, "SoundHit", sound);
        }
        a.Laser = Trigger("Laser", "Laser", a.Parts[0].transform);
        a.NextCam = At("NextCam", 0, 30, -20);
        // The summon is a 25-vita soldier under the prefab holder, renamed so its clones count as
        // Summon.
        var summon = Enemy.Make(f, false, Vector3.zero, f.Prefabs.transform, vita: 25).Root;
        summon.name = "Summon";
        // The hand slots at (8, 0, 6) and (-8, 0, 6) are where the hands rest; player two's target
        // is null in a solo game.
        var fields = new (string, object)[]
        {
            ("m_GoTSkeleton", a.Parts), ("m_iNumSkeletonSpawn", 3), ("m_tPosMain", new[] { At("SlotD", 8, 0, 6).transform, At("SlotG", -8, 0, 6).transform }),
            ("m_GoTargetJ1", f.P1.Root), ("m_GoTargetJ2", players > 1 ? f.P2.Root : null),
            ("PosRotLaser", Enumerable.Range(0, 4).Select(i => At("LaserPoint" + i, 10 * i - 15, 0, 0).transform).ToArray()),
            ("Center", At("Center", 0, 0, 5)), ("PosTeteD", At("PosTeteD", 10, 0, 15)), ("PosTeteG", At("PosTeteG", -10, 0, 15)), ("PosTeteM", At("PosTeteM", 0, 0, 16)),
            ("Laser", a.Laser), ("m_GoSpawnSkeleton", At("SummonPoint", 0, 0, 5)), ("SkeletonInvoc", summon), ("UI", f.UI),
            ("m_GoParticuleLaser", f.Prefab("LaserCharge")), ("laserG", At("LaserG", -1, 0, 15)), ("laserD", At("LaserD", 1, 0, 15)),
            ("ParticuleFrapeMain", f.Prefab("Slam")), ("ParticuleCharge", f.Prefab("Charge")), ("m_GoFume", f.Prefab("Smoke")),
            ("speed", 1f), ("NextCam", a.NextCam),
        };
        foreach (var (name, value) in fields) Set(boss, name, value);
        root.SetActive(true);
        // The players came in through the room's gate: the controllers' bridge walk (which the
        // boss's movement lock also drives) ends at once and closes that gate again.
        var gate = Make("Gate", null);
        var zone = gate.AddComponent<ZoneDetectionHerse>();
        zone.enabled = false;
        zone.m_GoHerse = Make("Herse", gate.transform, typeof(Animator), typeof(BoxCollider));
        zone.m_GoPilierD = Make("PilierD", gate.transform, typeof(BoxCollider));
        zone.m_GoPilierG = Make("PilierG", gate.transform, typeof(BoxCollider));
        gate.SetActive(true);
        foreach (var h in f.Heroes)
        {
            Set(h.J1 ?? (object)h.J2, "m_GoTargetPont", gate);
            Set(h.J1 ?? (object)h.J2, "m_fTimerPont", 10f);
        }
        return a;
    }

    /// <summary>Runs fixed steps until the condition holds (at most max) and gives how many ran.</summary>
    static int Until(Func<bool> done, int max = 2000)
    {
        int n = 0;
        while (!done() && n < max) { Steps(1); n++; }
        // If the limit runs out first this assert fails, so a returned count always means the
        // condition was met.
        Assert.True(done());
        return n;
    }

    /// <summary>
    /// Sends OnTriggerEnter with the other object's collider, so parts are hit without physics.
    /// </summary>
    static void Touch(Component part, GameObject other) => part.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    [Fact]
    public void TheWholeFightRunsOnItsTimersToVictory()
    {
        var a = Build(1);
        var f = a.F;
        var cam = f.P1.CameraObject.transform;
        Steps(2);
        var camAt = cam.position;
        // Before anyone enters, the boss waits in Spawn and the camera stays put.
        Steps(50);
        Assert.Equal(GestionBoss.Etape.Spawn, a.Stage);
        Assert.Equal(camAt, cam.position);
        // Entering starts the intro: within 60 steps movement is locked, Health is off, pad one
        // vibrates at 35 on both motors and the camera sits at NextCam.
        Touch(a.Boss, f.P1.TrapsActivator);
        Steps(60);
        Assert.True(ControllerJ1.m_bBloquerDeplacement);
        Assert.False(f.P1.Health.enabled);
        Assert.Equal((35f, 35f), GamePad.GetVibration(PlayerIndex.One));
        Assert.InRange(Vector3.Distance(cam.position, a.NextCam.transform.position), 0, 0.5f);
        // The middle head rises after about 190 steps and Etape1 comes about 350 later, with the
        // back head level with it, the hands on their slots, and control and camera given back.
        Assert.InRange(Until(() => a.Parts[0].transform.position.y > -10), 185, 195);
        Assert.InRange(Until(() => a.Stage == GestionBoss.Etape.Etape1), 345, 355);
        Assert.True(a.Parts[3].transform.localPosition.y >= -6.25f);
        Assert.Equal(a.Parts[0].transform.position.y, a.Parts[3].transform.position.y, 3);
        Assert.Equal(new Vector3(8, 0, 6), a.Parts[4].transform.position);
        Assert.Equal(new Vector3(-8, 0, 6), a.Parts[5].transform.position);
        Assert.False(ControllerJ1.m_bBloquerDeplacement);
        Assert.True(f.P1.Health.enabled);
        Assert.InRange(Vector3.Distance(cam.position, camAt), 0, 2);

        // In Etape1 the raised right hand ignores a sword hit, lands on the hero and opens to
        // damage after 250 to 270 steps, and the left one opens 90 to 110 steps after that.
        Steps(12);
        Assert.True(a.Parts[4].transform.localPosition.y >= 5);
        Touch(a.Hands[0], f.P1.SwordHitBox);
        Assert.Equal(30, a.Hands[0].CurrentHealth);
        Assert.InRange(Until(() => a.Hands[0].CanTakeDamages), 250, 270);
        Assert.InRange(Vector3.Distance(a.Parts[4].transform.position, f.P1.Position), 0, 1);
        Assert.InRange(Until(() => a.Hands[1].CanTakeDamages), 90, 110);
        Assert.True(a.Hands[0].CanTakeDamages);
        Touch(a.Hands[1], f.P1.SwordHitBox);
        Touch(a.Hands[0], f.P1.SwordHitBox);
        Touch(a.Hands[0], Instantiate(f.P1.Bolt));
        // The right hand's sword and bolt together take 25, and the next sword kills it, giving
        // Etape2 and one HandDead.
        Assert.Equal(5, a.Hands[0].CurrentHealth);
        Touch(a.Hands[0], f.P1.SwordHitBox);
        Assert.Equal(GestionBoss.Etape.Etape2, a.Stage);
        Assert.Single(Clones("HandDead"));

        // 52 steps later the right hand's part is gone and three boss-flagged summons are out;
        // killing one drops the count to 2 and a replacement comes within 50 steps.
        Steps(52);
        Assert.False(a.Parts[4]);
        Assert.Equal(3, GestionBoss.SkeletonPresent);
        var summons = Clones("Summon");
        Assert.Equal(3, summons.Length);
        Assert.All(summons, s => Assert.True(s.GetComponentInChildren<ColliderSkeleton>().m_bInvocBoss));
        Enemy.Of(summons[0]).Hit(Trigger("Spikes", "Pieux"));
        Assert.Equal(2, GestionBoss.SkeletonPresent);
        Steps(50);
        Assert.Equal(3, GestionBoss.SkeletonPresent);
        Assert.Equal(4, Clones("Summon").Length);
        Until(() => a.Hands[1].CanTakeDamages, 400);
        Touch(a.Hands[1], f.P1.SwordHitBox);
        // A sword hit on the open left hand ends Etape2.
        Assert.Equal(GestionBoss.Etape.Etape3, a.Stage);

        // The right head opens first, moved from its rest spot, while the left stays closed; one
        // sword hit kills a head, and two deaths bring Etape4 with both side parts removed and two
        // Explosion clones.
        Assert.InRange(Until(() => a.Heads[1].CanTakeDamages), 200, 260);
        Assert.True(a.Heads[1].GetComponent<Head>().transform.parent.position != new Vector3(10, 0, 15));
        Assert.False(a.Heads[2].CanTakeDamages);
        Touch(a.Heads[1], f.P1.SwordHitBox);
        Assert.Equal(2, Head.nbHeadAlive);
        Assert.InRange(Until(() => a.Heads[2].CanTakeDamages), 10, 60);
        Touch(a.Heads[2], f.P1.SwordHitBox);
        Steps(2);
        Assert.Equal(GestionBoss.Etape.Etape4, a.Stage);
        Assert.False(a.Parts[1] || a.Parts[2]);
        Assert.Equal(2, Clones("Explosion").Length);

        // The laser comes on within 100 to 400 steps and lasts about 200; the middle head opens
        // about 310 steps after, and its death gives Death, then Victoire about 350 steps on, with
        // the boss gone a step later.
        Assert.InRange(Until(() => a.Laser.activeSelf), 100, 400);
        Assert.InRange(Until(() => !a.Laser.activeSelf), 195, 205);
        Assert.InRange(Until(() => a.Heads[0].CanTakeDamages), 300, 320);
        Touch(a.Heads[0], f.P1.SwordHitBox);
        Assert.Equal(GestionBoss.Etape.Death, a.Stage);
        Assert.InRange(Until(() => Statics.Victoire), 345, 355);
        Steps(1);
        Assert.False(a.Boss);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void HandsAndHeadsHurtEachPlayerOnlyWhileTheirWindowIsOpen(int players)
    {
        var a = Build(players);
        var heroes = a.F.Heroes;
        Steps(2);
        Touch(a.Boss, heroes[players - 1].TrapsActivator);
        Until(() => a.Stage == GestionBoss.Etape.Etape1);
        // The multiplayer flag and the half-width camera follow the hero count, even when only the
        // last hero touched the boss.
        Assert.Equal(players == 2, GestionBoss.m_bMultijoueur);
        Assert.Equal(players == 2 ? 0.5f : 1f, a.F.P1.Camera.rect.width);
        // Check gives each hero 100 HP and a zero immunity timer, touches the part with its traps
        // activator and expects exactly 50 damage or none.
        void Check(Component part, bool hurts)
        {
            foreach (var h in heroes)
            {
                h.HP = 100;
                Set(h.J1 ?? (object)h.J2, "m_fDelaiActualImunity", 0f);
                Touch(part, h.TrapsActivator);
                Assert.Equal(hurts ? 50 : 100, h.HP);
            }
        }
        // A hand hurts only in its Can-Deal window and stops once it is open to damage; the left
        // hand does nothing during the right hand's window.
        Steps(30);
        Check(a.Hands[0], false);
        Until(() => GestionBoss.MainDroiteCanDeal);
        Check(a.Hands[0], true);
        Check(a.Hands[1], false);
        Until(() => a.Hands[0].CanTakeDamages);
        Check(a.Hands[0], false);
        Until(() => GestionBoss.MainGaucheCanDeal);
        Check(a.Hands[1], true);

        // Stages are forced to reach the head windows without killing parts: right head then left,
        // each harmless once open to damage.
        a.Boss.m_EtapeBoss = GestionBoss.Etape.Etape3;
        Until(() => GestionBoss.RightHeadCanDeal);
        Check(a.Heads[1], true);
        Check(a.Heads[2], false);
        Check(a.Heads[0], false);
        Until(() => GestionBoss.LeftHeadCanDeal);
        Check(a.Heads[2], true);
        Until(() => a.Heads[1].CanTakeDamages);
        Check(a.Heads[1], false);

        // In Etape4's Charge step the middle head hurts only during MidleHeadCanDeal.
        a.Boss.m_EtapeBoss = GestionBoss.Etape.Etape4;
        a.Boss.EtapeFinalBoss = GestionBoss.EtapeFinal.Charge;
        Check(a.Heads[0], false);
        Until(() => GestionBoss.MidleHeadCanDeal);
        Check(a.Heads[0], true);
        Until(() => a.Heads[0].CanTakeDamages);
        Check(a.Heads[0], false);
        NoErrors();
    }

    [Fact]
    public void TheMiddleHeadsChargeEndsAtTheArenasEdge()
    {
        var a = Build(1);
        Steps(2);
        Touch(a.Boss, a.F.P1.TrapsActivator);
        Until(() => a.Stage == GestionBoss.Etape.Etape1);
        // With the hero far off at z 60 the charge lasts 20 to 35 steps and halts about 22 units
        // from (0, 0, 5) instead of reaching the hero.
        a.F.P1.Root.transform.position = new Vector3(0, 0, 60);
        a.Boss.m_EtapeBoss = GestionBoss.Etape.Etape4;
        a.Boss.EtapeFinalBoss = GestionBoss.EtapeFinal.Charge;
        Until(() => GestionBoss.MidleHeadCanDeal);
        Assert.InRange(Until(() => a.Heads[0].CanTakeDamages), 20, 35);
        Assert.InRange(Vector3.Distance(new Vector3(0, 0, 5), a.Parts[0].transform.position), 21.5f, 22.1f);
        NoErrors();
    }

    /// <summary>
    /// Keeps the clone's static type, used to pass bolt copies to Touch.
    /// </summary>
    static T Instantiate<T>(T o) where T : UnityEngine.Object => UnityEngine.Object.Instantiate(o);
}
