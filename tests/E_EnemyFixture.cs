// Enemies as their prefabs are built, on top of the hero scene (HeroFixture): the root tagged
// "Skeleton" (agent, body, aggro sphere, soldier or wizard AI, DestroyScalable), its animated rig
// (EnableFalling, AnimationAttackAI or AnimSkeletonWizard) with two jointed bones, the sword hit box
// (SwordAI) and the attack detector of a soldier, the casting effect and fireball of a wizard, and
// the body trigger (ColliderSkeleton) with its head collider. Used by the E1..E7 tests.
using UnityEngine;
using UnityEngine.AI;
using static HeroFixture;

public class Enemy
{
    public GameObject Root, Rig, AttackTrigger, Detection, Body, LookAt, FX, Fireball;
    public NavMeshAgent Agent;
    public Animator Anim;
    public Skeleton_Soldier Soldier;
    public Skeleton_Wizard Wizard;
    public ColliderSkeleton Hits;
    public GameObject[] Bones;

    public float Vita => Soldier != null ? Soldier.GetVita() : Wizard.GetVita();
    public string State => Soldier != null ? Soldier.currentState.ToString() : Wizard.currentState.ToString();

    /// <summary>A soldier (or wizard) at <paramref name="at"/>; under <paramref name="parent"/> (a prefab
    /// when that is the holder), else an active root. <paramref name="vita"/> is its base vitality.</summary>
    public static Enemy Make(HeroFixture f, bool wizard, Vector3 at, Transform parent = null, float vita = 100)
    {
        var e = new Enemy();
        var root = e.Root = new GameObject(wizard ? "Wizard" : "Soldier");
        if (parent == null) root.SetActive(false);
        root.transform.SetParent(parent, false);
        root.transform.position = at;
        root.tag = "Skeleton";
        e.Agent = root.AddComponent<NavMeshAgent>();
        root.AddComponent<Rigidbody>();
        root.AddComponent<CapsuleCollider>();
        root.AddComponent<SphereCollider>().isTrigger = true;
        root.AddComponent<DestroyScalable>();

        e.Rig = HeroFixture.Make("Rig", root.transform);
        e.Anim = e.Rig.AddComponent<Animator>();
        e.Rig.AddComponent<EnableFalling>();
        e.Bones = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var b = e.Bones[i] = HeroFixture.Make("Bone", e.Rig.transform);
            b.transform.localPosition = new Vector3(0, i + 1, 0);
            b.AddComponent<Rigidbody>();
            b.AddComponent<BoxCollider>();
            b.AddComponent<CharacterJoint>();
        }
        e.LookAt = HeroFixture.Make("LookAt", root.transform);
        e.LookAt.AddComponent<CapsuleCollider>();

        if (wizard)
        {
            e.Wizard = root.AddComponent<Skeleton_Wizard>();
            e.Rig.AddComponent<AnimSkeletonWizard>();
            e.FX = HeroFixture.Make("FXSpell", root.transform);
            e.Fireball = f.Prefab("Fireball", typeof(Rigidbody), typeof(SphereCollider), typeof(SpellDamages));
            e.Fireball.GetComponent<SphereCollider>().isTrigger = true;
            Set(e.Wizard, "TargetLookAt", e.LookAt);
            Set(e.Wizard, "FXSPell", e.FX);
            Set(e.Wizard, "FireBall", e.Fireball);
            Set(e.Wizard, "m_fVitaSkeleton", vita);
        }
        else
        {
            e.Soldier = root.AddComponent<Skeleton_Soldier>();
            e.AttackTrigger = Trigger("AttackTrigger", "SwordAI", root.transform, new Vector3(0, 1, 1));
            e.AttackTrigger.SetActive(false);
            e.Soldier.AttackTrigger = e.AttackTrigger;
            Set(e.Rig.AddComponent<AnimationAttackAI>(), "m_GoTriggerAttack", e.AttackTrigger);
            e.Detection = Trigger("Detection", "Untagged", root.transform);
            e.Detection.AddComponent<EDetectionPlayer>();
            Set(e.Soldier, "m_fVitaSkeleton", vita);
        }

        e.Body = HeroFixture.Make("Body", root.transform);
        e.Body.AddComponent<CapsuleCollider>().isTrigger = true;
        e.Hits = e.Body.AddComponent<ColliderSkeleton>();
        e.Hits.Papa = root;
        Set(e.Hits, "Hit", f.Prefabs.transform.Find("Hit")?.gameObject ?? f.Prefab("Hit"));
        Set(e.Hits, "PartiMort", f.Prefabs.transform.Find("PartiMort")?.gameObject ?? f.Prefab("PartiMort"));
        Set(e.Hits, "LookAtTarget", e.LookAt);

        if (parent == null) root.SetActive(true);
        return e;
    }

    /// <summary>The live copy of a spawned prefab enemy.</summary>
    public static Enemy Of(GameObject root)
    {
        var e = new Enemy { Root = root, Soldier = root.GetComponent<Skeleton_Soldier>(), Wizard = root.GetComponent<Skeleton_Wizard>() };
        e.Body = root.transform.Find("Body").gameObject;
        e.Hits = e.Body.GetComponent<ColliderSkeleton>();
        e.Agent = root.GetComponent<NavMeshAgent>();
        return e;
    }

    public void Hit(GameObject weapon) => Body.SendMessage("OnTriggerEnter", weapon.GetComponent<Collider>());
    public static Collider C(GameObject go) => go.GetComponent<Collider>();
}
