// Shared scene of the heroes, built as the engine would load a dungeon scene: one player (solo,
// ControllerJ1) or two (coop, ControllerJ1 + ControllerJ2) with all that their controllers reach:
// walk and aim markers, a camera rig each (CameraMovement, CameraTargetting; sounds on player one's
// main camera), DegatPlayer, trap activator, aim lock and pickup triggers, the animated skeleton with
// swords, crossbow and its effects, the health bar and hit overlay, death and respawn prefabs, the
// in-game menu, StuffManager, GestionLoot, Statics and the weapon UI. Prefabs sit under the inactive
// "Prefabs" holder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the built hero scene. Build is the entry point: it calls MakeHero once per player and then
/// MakeHud once per hero. MakeHero sets P1 while player one is built, so player two's controller
/// can link to player one's root.
/// </summary>
public class HeroFixture
{
    /// <summary>
    /// One player's objects. Only one controller is filled: J1 when Number is 1, J2 otherwise. The
    /// members below route through whichever one is set.
    /// </summary>
    public class Hero
    {
        public int Number;
        public GameObject Root, Looker, Marker, Aim, Skeleton, SwordHitBox, TrapsActivator, Crossbow;
        public ControllerJ1 J1;
        public ControllerJ2 J2;
        public Rigidbody Body;
        public Animator Animator;
        public DegatPlayer Degat;
        public AimLockScript AimLock;
        public Get_Stuff Pickup;
        public GameObject CameraRig, CameraObject, TargetCenter, CamLerpage, Distance;
        public Camera Camera;
        public CameraMovement CameraMovement;
        public CameraTargetting CameraTargetting;
        public GameObject[] Swords, CrossbowFX;
        public GameObject Bolt; // this player's bolt prefab (Carreau, tag Carreau)
        public Image Health, HitOverlay, Cooldown, SlotCac, SlotDistance, SwordIcon, BowIcon;
        public SwapWeapons Swap;

        /// <summary>
        /// Reads and writes the live health of the controller that exists. J1 is checked first, and
        /// J2 is used only when J1 is null.
        /// </summary>
        public float HP
        {
            get => J1 != null ? J1.m_fHPCurrent : J2.m_fHPCurrent;
            set { if (J1 != null) J1.m_fHPCurrent = value; else J2.m_fHPCurrent = value; }
        }
        public void Decrease(float hp) { if (J1 != null) J1.Decrease_HP(hp); else J2.Decrease_HP(hp); }
        public GameObject TargetSkeleton => J1 != null ? J1.TargetSkeleton : J2.TargetSkeleton;
        public Vector3 Position => Root.transform.position;
    }

    public GameObject Prefabs, StaticsObject, UI;
    public Hero P1, P2;
    public Hero[] Heroes;
    public SoundsInGame Sounds;
    public StuffManager Stuff;
    public Text Lives;
    public GestionLoot Loot;
    public ActiveMenu_IG MenuIG;
    public GameObject InGameMenu;
    /// <summary>
    /// Both sprites go to every hero's SwapWeapons as its black and blue slot backgrounds.
    /// </summary>
    public Sprite Black = new Sprite(), Blue = new Sprite();

    /// <summary>Builds and activates the scene (no frame run yet): players 1 = solo, 2 = coop.
    /// <paramref name="before"/> runs before activation, to fill more fields.</summary>
    public static HeroFixture Build(int players = 1, int lives = 3, Action<HeroFixture> before = null)
    {
        var f = new HeroFixture();
        // Make leaves a root inactive, and the activation loop at the end never includes Prefabs.
        // Everything created by Prefab therefore stays inactive in the hierarchy and serves only
        // as a template.
        f.Prefabs = Make("Prefabs", null);
        f.StaticsObject = Make("Statics", null);
        f.StaticsObject.AddComponent<Statics>();

        var stuff = Make("StuffManager", null);
        f.Stuff = stuff.AddComponent<StuffManager>();
        f.Lives = Make("Lives", stuff.transform, typeof(RectTransform)).AddComponent<Text>();
        Set(f.Stuff, "m_txtHealth", f.Lives);
        // Sets the shared life counter; the default of 3 comes from the lives parameter.
        f.Stuff.m_iNbsHealth = lives;
        f.Stuff.part_Mediocre = f.Prefab("Mediocre");
        f.Stuff.part_Superieure = f.Prefab("Superieure");
        f.Stuff.part_Epique = f.Prefab("Epique");
        f.Stuff.part_Legendaire = f.Prefab("Legendaire");
        f.Stuff.ParticleLoot = Make("ParticleLoot", stuff.transform).transform;
        f.Loot = Make("Loot", null).AddComponent<GestionLoot>();
        // An empty loot table, so GestionLoot has an array to read but nothing to drop.
        Set(f.Loot, "m_pTabLoot", new GameObject[0]);

        var menu = Make("MenuIG", null);
        f.MenuIG = menu.AddComponent<ActiveMenu_IG>();
        f.InGameMenu = Make("InGameMenu", menu.transform);
        // Make creates children active, so the menu panel has to be hidden here by hand.
        f.InGameMenu.SetActive(false);
        f.MenuIG.Menu = f.InGameMenu;

        // S makes an AudioSource prefab, and sound wraps it in a one-element array, because each
        // SoundsInGame list takes an array of clip objects.
        GameObject S(string n) => f.Prefab(n, typeof(AudioSource));
        var sound = new Func<string, GameObject[]>(n => new[] { S(n) });
        var prefabs = new
        {
            Smoke = f.Prefab("Smoke"), Potion = f.Prefab("PotionFX"), Dead = f.Prefab("DeadFX"), Rez = f.Prefab("RezFX"),
            BeforeRez = f.Prefab("BeforeRezFX"), Invu = f.Prefab("InvuFX"), Explosion = f.Prefab("SkeletonExplosion", typeof(Animator), typeof(EnableFalling)),
        };
        // Gives the explosion prefab one jointless bone with a body and collider, so EnableFalling
        // has a rigid part to act on.
        var bone = Make("Bone", prefabs.Explosion.transform);
        bone.AddComponent<Rigidbody>();
        bone.AddComponent<BoxCollider>();

        f.Heroes = new Hero[players];
        for (int n = 1; n <= players; n++)
        {
            var h = f.Heroes[n - 1] = f.MakeHero(n, prefabs.Smoke, prefabs.Potion, prefabs.Dead, prefabs.Rez, prefabs.BeforeRez, prefabs.Invu, prefabs.Explosion);
            if (n == 1)
            {
                // Only player one's camera is tagged MainCamera and carries the contrast effect
                // and the sound bank; any later player gets a bare camera.
                h.CameraObject.tag = "MainCamera";
                h.CameraObject.AddComponent<ContrastEnhance>();
                var s = f.Sounds = h.CameraObject.AddComponent<SoundsInGame>();
                s.SwordsImpacts = sound("SwordImpact"); s.SwordSwoosh = sound("Swoosh"); s.CrateBreak = sound("CrateBreak");
                s.CrossbowShots = sound("CrossbowShot"); s.GrassSounds = sound("Grass"); s.DirtSounds = sound("Dirt");
                s.WoodSounds = sound("Wood"); s.PavementSounds = sound("Pavement"); s.RouladeSounds = sound("RollSound");
                s.HealSounds = sound("Heal"); s.PieuxSounds = sound("PieuxSound"); s.BeginSounds = sound("Begin");
                s.DeathSounds = sound("Death"); s.MusiqueBoss = new AudioClip { name = "Boss" };
            }
        }
        // With players = 1, P2 stays null, and every later step checks it before use.
        f.P1 = f.Heroes[0];
        f.P2 = players > 1 ? f.Heroes[1] : null;
        // Player one's controller gets both cameras only after the loop, because player two's
        // camera does not exist while player one is built.
        Set(f.P1.J1, "m_cMainCameJ1", f.P1.CameraObject);
        if (f.P2 != null) Set(f.P1.J1, "m_cMainCameJ2", f.P2.CameraObject);

        // The HUD is built after all heroes, because each CDCrossbow is given the roots of every
        // hero.
        f.UI = Make("UI shared", null);
        foreach (var h in f.Heroes) f.MakeHud(h);

        // The callback runs while every root is still inactive. Fields it sets are therefore in
        // place before the components' Awake and OnEnable run on activation.
        before?.Invoke(f);
        // Activates the roots in this order: Statics, StuffManager, loot, menu, then each hero's
        // camera rig, body, marker and aim, then the shared UI. Prefabs is left out.
        foreach (var root in new[] { f.StaticsObject, stuff, f.Loot.gameObject, menu }.Concat(f.Heroes.SelectMany(h => new[] { h.CameraRig, h.Root, h.Marker, h.Aim })).Append(f.UI))
            root.SetActive(true);
        return f;
    }

    Hero MakeHero(int n, GameObject smoke, GameObject potion, GameObject dead, GameObject rez, GameObject beforeRez, GameObject invu, GameObject explosion)
    {
        // Player one's camera is named "Main Camera"; every other player's name gets " j2"
        // appended.
        string j = n == 1 ? "" : " j2";
        var h = new Hero { Number = n };
        // Players stand 4 units apart on x: player 1 at (0,0,0), player 2 at (4,0,0).
        var at = new Vector3(4 * (n - 1), 0, 0);

        h.CameraRig = Make("CameraJ" + n, null);
        h.TargetCenter = Make("TargetCenter", h.CameraRig.transform);
        h.Distance = Make("Distance0", h.CameraRig.transform);
        h.CameraObject = Make("Main Camera" + j, h.CameraRig.transform);
        h.CameraObject.transform.position = new Vector3(0, 15, -10);
        h.Camera = h.CameraObject.AddComponent<Camera>();
        h.CamLerpage = Make("CamLerpage", h.CameraObject.transform);
        h.CameraMovement = h.CameraObject.AddComponent<CameraMovement>();
        h.CameraTargetting = h.CameraObject.AddComponent<CameraTargetting>();

        h.Root = Make("Player" + n, null);
        h.Root.tag = "Player";
        h.Root.transform.position = at;
        h.Body = h.Root.AddComponent<Rigidbody>();
        h.Root.AddComponent<CapsuleCollider>();
        h.Looker = Make("HowShouldIBeLookingAt", h.Root.transform);
        h.Skeleton = Make("Skeleton", h.Root.transform);
        h.Animator = h.Skeleton.AddComponent<Animator>();
        var anim = h.Skeleton.AddComponent<ScriptsAnimSkeleton>();
        // Three sword objects, with only Sword0 left active; all three go to the controller as
        // TabWeapon, and Sword0 also goes as Epee.
        h.Swords = Enumerable.Range(0, 3).Select(i => Make("Sword" + i, h.Skeleton.transform)).ToArray();
        foreach (var s in h.Swords.Skip(1)) s.SetActive(false);
        h.Crossbow = Make("Crossbow", h.Skeleton.transform);
        h.Crossbow.transform.localPosition = new Vector3(0.5f, 1, 0.5f);
        h.CrossbowFX = new[] { "FXCone", "FX3Bolts", "FXBoth" }.Select(x => Make(x, h.Crossbow.transform)).ToArray();
        // The sword hit box starts inactive. Both the animation script and the controller hold it,
        // as m_GoTriggerAttack and AttackTrigger.
        h.SwordHitBox = Trigger("SwordHitBox", "Sword", h.Root.transform);
        h.SwordHitBox.SetActive(false);
        Set(anim, "m_iNumJoueur", n);
        Set(anim, "m_GoTriggerAttack", h.SwordHitBox);

        var degat = Trigger("DegatPlayer", "Player", h.Root.transform);
        h.Degat = degat.AddComponent<DegatPlayer>();
        Set(h.Degat, "m_GoPartiPotion", potion);
        // Player one's trap trigger uses the name and tag "TrapsActivator"; every other player's
        // uses "TrapsActivator2".
        h.TrapsActivator = Trigger(n == 1 ? "TrapsActivator" : "TrapsActivator2", n == 1 ? "TrapsActivator" : "TrapsActivator2", h.Root.transform);
        h.AimLock = Trigger("AimLock", "Untagged", h.Root.transform).AddComponent<AimLockScript>();
        Set(h.AimLock, "Parent", h.Root);
        h.Pickup = Trigger("Pickup", "Untagged", h.Root.transform).AddComponent<Get_Stuff>();
        h.Pickup.SetJoueur = "J" + n;

        h.Marker = Make("Target J" + n, null);
        h.Aim = Make("Targetting J" + n, null);
        // Player one gets the Target and Targetting components, and any other player gets Target2
        // and Targetting2. Each marker is its own inactive root, activated in Build.
        if (n == 1) { h.Marker.AddComponent<Target>().Parent = h.Root.transform; h.Aim.AddComponent<Targetting>().Parent = h.Root.transform; }
        else { h.Marker.AddComponent<Target2>().Parent = h.Root.transform; h.Aim.AddComponent<Targetting2>().Parent = h.Root.transform; }

        // Each player has a separate bolt prefab, a trigger tagged Carreau that carries the player
        // number.
        h.Bolt = Prefab("Bolt" + n, typeof(Carreau), typeof(BoxCollider));
        h.Bolt.tag = "Carreau";
        h.Bolt.GetComponent<BoxCollider>().isTrigger = true;
        h.Bolt.GetComponent<Carreau>().m_iNumJoueur = n;

        // c is typed as MonoBehaviour, but Set resolves fields through GetType, so the list below
        // reaches the concrete ControllerJ1 or ControllerJ2.
        MonoBehaviour c = n == 1 ? (MonoBehaviour)(h.J1 = h.Root.AddComponent<ControllerJ1>()) : h.J2 = h.Root.AddComponent<ControllerJ2>();
        // The same marker fills both GoTarget and TargetMovement.
        var fields = new (string, object)[]
        {
            ("GoTarget", h.Marker), ("TargetMovement", h.Marker), ("TargetLooking", h.Aim), ("HowShouldIBeLookingAt", h.Looker),
            ("TargetCenter", h.TargetCenter), ("SmokeFeet", smoke), ("AttackTrigger", h.SwordHitBox), ("CarreauPref", h.Bolt),
            ("Epee", h.Swords[0]), ("Crossbow", h.Crossbow), ("TabWeapon", h.Swords), ("FXCrossbow", h.CrossbowFX),
            ("SkeletonSetUp", h.Skeleton), ("SkeletonSpawExplosion", explosion), ("m_GoPartiResu", rez), ("m_GoPartiDead", dead),
            ("m_fDelayPont", 3f), ("DelayPont", 5f),
        };
        foreach (var (name, value) in fields) Set(c, name, value);
        // Only player one gets the invulnerability and pre-revive effects. Another player gets
        // Player1 only if P1 is already set, which holds in Build because player one is built
        // first.
        if (n == 1) { Set(c, "m_GoPartiInvu", invu); Set(c, "m_GoPartiAvantRez", beforeRez); }
        else if (P1 != null) Set(c, "Player1", P1.Root);
        if (n == 1) P1 = h;

        // Both camera scripts follow this hero's root and share the TargetCenter child of the rig.
        h.CameraMovement.Target = h.TargetCenter;
        h.CameraMovement.Player1 = h.Root;
        h.CameraMovement.PositionsDistance = new[] { h.Distance };
        h.CameraTargetting.Player1 = h.Root;
        h.CameraTargetting.TargetCam = h.TargetCenter;
        h.CameraTargetting.CamLerpage = h.CamLerpage;
        return h;
    }

    void MakeHud(Hero h)
    {
        var n = h.Number;
        Image Img(string name, Transform parent) => Make(name, parent, typeof(RectTransform)).AddComponent<Image>();
        h.Health = Img("HealthJ" + n, UI.transform);
        h.HitOverlay = Img("HitJ" + n, UI.transform);
        // The hit overlay starts as fully transparent red (alpha 0).
        h.HitOverlay.color = new Color(1, 0, 0, 0);
        // The health image goes into the m_imgHealt field of whichever controller the hero has.
        Set(h.J1 != null ? (object)h.J1 : h.J2, "m_imgHealt", h.Health);
        Set(h.Degat, "FeedbackHit", h.HitOverlay);
        h.Cooldown = Img("CooldownJ" + n, UI.transform);
        var cd = h.Cooldown.gameObject.AddComponent<CDCrossbow>();
        Set(cd, "Joueurs", Heroes.Select(x => x.Root).ToArray());
        // IsPlayer2 is true only for hero number 2.
        Set(cd, "IsPlayer2", n == 2);
        var swap = Make("SwapWeaponsJ" + n, UI.transform, typeof(RectTransform));
        h.Swap = swap.AddComponent<SwapWeapons>();
        h.Swap.SetPlayer = "J" + n;
        h.Swap.Img_Cac = (h.SlotCac = Img("SlotCac", swap.transform)).gameObject;
        h.Swap.Img_Distance = (h.SlotDistance = Img("SlotDistance", swap.transform)).gameObject;
        h.Swap.ImageArmeCac = (h.SwordIcon = Img("SwordIcon", swap.transform)).gameObject;
        h.Swap.ImageArmeDistance = (h.BowIcon = Img("BowIcon", swap.transform)).gameObject;
        Set(h.Swap, "Fondnoir", Black);
        Set(h.Swap, "FondBleu", Blue);
    }

    // ---- helpers shared with the tests ----

    /// <summary>Runs n frames of one fixed step each (0.02 s).</summary>
    public static void Steps(int n) { for (int i = 0; i < n; i++) Host.Frame(0.02f); }

    /// <summary>Holds the pad state for n fixed-step frames, then releases the pad (still connected).</summary>
    public static void Hold(XInputDotNetPure.PlayerIndex pad, XInputDotNetPure.GamePadState state, int steps = 1)
    {
        // The state is applied before the frames run. It is then replaced by a default state, not
        // removed.
        XInputDotNetPure.GamePad.SetState(pad, state);
        Steps(steps);
        XInputDotNetPure.GamePad.SetState(pad, new XInputDotNetPure.GamePadState());
    }

    /// <summary>A new object, inactive when it is a root (activate it once filled).</summary>
    public static GameObject Make(string name, Transform parent, params Type[] types)
    {
        // Roots start inactive and children active. worldPositionStays is false, so the child
        // keeps local identity under its parent.
        var go = new GameObject(name, types);
        go.SetActive(parent != null);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A prefab under the inactive holder.</summary>
    public GameObject Prefab(string name, params Type[] components)
    {
        // Left active itself, but inactive in the hierarchy because it sits under the inactive
        // holder.
        var go = new GameObject(name, components);
        go.transform.SetParent(Prefabs.transform, false);
        return go;
    }

    /// <summary>A tagged object with a box trigger, under <paramref name="parent"/> (or an active root), at a local position.</summary>
    public static GameObject Trigger(string name, string tag, Transform parent = null, Vector3 position = default)
    {
        // Unlike Make, this never deactivates the object, so a trigger made with no parent is an
        // active root straight away.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.tag = tag;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>The live clones of a prefab (active, named "name(Clone)").</summary>
    public static GameObject[] Clones(string prefab) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == prefab + "(Clone)").ToArray();

    /// <summary>Sets a field (public or private, serialized or not) by reflection.</summary>
    public static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);

    /// <summary>
    /// Reads a field found the same way as Set. The cast throws if the stored value is not a T.
    /// </summary>
    public static T Get<T>(object target, string field) => (T)Field(target.GetType(), field).GetValue(target);

    static FieldInfo Field(Type t, string name)
    {
        // Walks up the base types, because a private field declared in a base class is not
        // returned by GetField on the derived type.
        for (; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        // Thrown only when no type in the chain has an instance field with that name.
        throw new ArgumentException("no field " + name);
    }
}
