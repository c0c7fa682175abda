// Dungeon pieces for the D tests, built on the hero fixture as a dungeon scene holds them: rooms (the
// map's InfoRoom over a room prefab with CreateWallMap, its enemy and chest spots), barricades with
// their gates, and the player's "Action" object.
using System.Linq;
using UnityEngine;
using static HeroFixture;

public static class DungeonParts
{
    public static HeroFixture Heroes(int players = 1) => Build(players);

    public class Room
    {
        public GameObject Tab, Prefab, Mobs, Coffre;
        public InfoRoom Info;
        public GameObject[] Enemies;
    }

    /// <summary>A room prefab with its walls and passages on the four sides and its spots.</summary>
    public static CreateWallMap RoomPrefab(string name, Transform parent)
    {
        var room = Make(name, parent);
        var walls = room.AddComponent<CreateWallMap>();
        foreach (var side in new[] { "Haut", "Bas", "Gauche", "Droite" })
            foreach (var kind in new[] { "W", "P" }) Set(walls, side + kind, Make(side + kind, room.transform));
        walls.EmplacementMob = Make("Mobs", room.transform);
        walls.EmplacementCoffre = Make("Coffre", room.transform);
        walls.EmplacementCoffre.transform.localPosition = new Vector3(3, 0, 5);
        return walls;
    }

    /// <summary>An active room numbered <paramref name="num"/>, its prefab linked as the generator does.</summary>
    public static Room MakeRoom(int num, int enemies, bool pop = true, bool boss = false, GameObject barrel = null)
    {
        var r = new Room { Tab = Trigger("InfoRoom" + num, "Untagged") };
        r.Tab.SetActive(false);
        r.Info = r.Tab.AddComponent<InfoRoom>();
        Set(r.Info, "NumRoom", num);
        Set(r.Info, "m_bPop", pop);
        Set(r.Info, "m_bBoss", boss);
        Set(r.Info, "m_GoTonneau", barrel ?? Prefab("Barrel"));
        var walls = RoomPrefab("Room" + num, r.Tab.transform);
        r.Prefab = walls.gameObject;
        r.Prefab.transform.position = new Vector3(100 * num, 0, 0);
        r.Mobs = walls.EmplacementMob;
        r.Coffre = walls.EmplacementCoffre;
        r.Enemies = Enumerable.Range(0, enemies).Select(i => Make("Enemy" + i, r.Mobs.transform)).ToArray();
        r.Info.infoRoom = r.Prefab;
        r.Tab.SetActive(true);
        return r;
    }

    public class Gate
    {
        public GameObject Barricade, Lock, Herse, PillarD, PillarG, Target;
        public ZoneDetectionHerse Zone;
        public GestionBarricade Bars;
    }

    /// <summary>A barricade of <paramref name="room"/> (its lock shown while the room is locked) with one gate.</summary>
    public static Gate MakeGate(GameObject room, int type, ZoneDetectionHerse.Orientation orientation, ZoneDetectionHerse.Direction direction, Vector3 target)
    {
        var g = new Gate { Barricade = Make("Barricade", null) };
        g.Bars = g.Barricade.AddComponent<GestionBarricade>();
        g.Bars.m_Room = room;
        g.Lock = Make("Lock", g.Barricade.transform);
        g.Lock.SetActive(false);
        Set(g.Bars, "m_GoLock", g.Lock);
        var zone = Trigger("Gate", "Untagged", g.Barricade.transform);
        g.Zone = zone.AddComponent<ZoneDetectionHerse>();
        g.Herse = Make("Herse", zone.transform, typeof(Animator), typeof(BoxCollider), typeof(MeshRenderer));
        g.PillarD = Make("PilierD", zone.transform, typeof(BoxCollider));
        g.PillarG = Make("PilierG", zone.transform, typeof(BoxCollider));
        g.Target = Make("Cible", null);
        g.Target.transform.position = target;
        g.Zone.m_GoHerse = g.Herse; g.Zone.m_GoPilierD = g.PillarD; g.Zone.m_GoPilierG = g.PillarG;
        Set(g.Zone, "m_GoTarget", g.Target);
        Set(g.Zone, "m_eTypeHerse", System.Enum.ToObject(EnumOf(g.Zone, "m_eTypeHerse"), type));
        Set(g.Zone, "m_eOrientationHerse", orientation);
        Set(g.Zone, "m_eDirectionHerse", direction);
        g.Barricade.SetActive(true);
        return g;
    }

    static System.Type EnumOf(object o, string name) =>
        o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).FieldType;

    /// <summary>The player's "Action" reach trigger with ScriptsAction and its two maps.</summary>
    public static ScriptsAction MakeAction(Hero h, GameObject mini = null, GameObject maxi = null)
    {
        var go = Trigger("Action", "Action", h.Root.transform);
        var action = go.AddComponent<ScriptsAction>();
        Set(action, "MiniMap", mini);
        Set(action, "MaxiMap", maxi);
        Set(action, "m_bPlayer2", h.Number == 2);
        return action;
    }

    public static void Enter(GameObject target, GameObject who) => target.SendMessage("OnTriggerEnter", who.GetComponent<Collider>());
    public static void Exit(GameObject target, GameObject who) => target.SendMessage("OnTriggerExit", who.GetComponent<Collider>());

    /// <summary>A prefab under its own inactive holder.</summary>
    public static GameObject Prefab(string name, params System.Type[] types) => Make(name, Make(name + " holder", null).transform, types);
}
