/*
 * Exercises the room generator on a 4x4 grid and the bridge generator. Map builds 17 InfoRoom
 * slots, the room prefabs, and the start and boss rooms. It then checks every middle slot's clone:
 * its parent, grid position, room number, and which of its four sides shows a passage or a wall.
 * Bridges builds pairs of bridge and obstacle objects, and the tests check that each pair ends
 * with the state the draw or the fixed setting calls for.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static DungeonParts;
using static HeroFixture;

public class D1_D2_MapAndBridgesTests : StandinTest
{
    // The generator on a 4x4 grid with the map's 17 InfoRoom slots, the start and boss rooms.
    static GameObject[] Map(bool fixedLayout, int prefabs)
    {
        var holder = Make("Prefabs", null);
        var map = Make("Map", null);
        var gen = map.AddComponent<GenerateurMap>();
        // Slot 0 holds the start room and slot 16 the boss room; slots 1 to 15 are filled from the
        // prefab table.
        var tab = Enumerable.Range(0, 17).Select(k => Make("InfoRoom" + k, map.transform, typeof(InfoRoom))).ToArray();
        Set(gen, "m_TabMap", Enumerable.Range(0, prefabs).Select(k => RoomPrefab("Room" + k, holder.transform).gameObject).ToArray());
        Set(gen, "TabRoom", tab);
        Set(gen, "m_fHorizontal", 4f);
        Set(gen, "m_fVertical", 4f);
        Set(gen, "Room1", RoomPrefab("Start", map.transform).gameObject);
        Set(gen, "RoomBoss", RoomPrefab("Boss", map.transform).gameObject);
        // The m_bRandMap flag receives fixedLayout; true gives the fixed layout that
        // TheFixedLayoutPutsItsRoomsInTheirSlots checks.
        Set(gen, "m_bRandMap", fixedLayout);
        map.SetActive(true);
        Steps(2);
        return tab;
    }

    [Fact]
    public void D1_TheGeneratorLaysOutNumbersAndRegistersTheRoomsAndEachRoomOpensByItsPlace()
    {
        var tab = Map(false, 3);
        var map = tab[0].transform.parent;
        Assert.Equal("Start", tab[0].GetComponent<InfoRoom>().infoRoom.name);
        Assert.Equal("Boss", tab[16].GetComponent<InfoRoom>().infoRoom.name);
        for (int n = 1; n < 16; n++)
        {
            // Worked example: n = 6 gives row 1, column 2, so the expected local position is (-250
            // + 140, -20, 255 - 70) = (-110, -20, 185).
            int i = n / 4, j = n % 4;
            var room = tab[n].GetComponent<InfoRoom>().infoRoom;
            Assert.Matches("^Room[012]\\(Clone\\)$", room.name);
            Assert.Same(map, room.transform.parent);
            Assert.Equal(new Vector3(-250 + j * 70, -20, 255 - i * 70), room.transform.localPosition);
            var walls = room.GetComponent<CreateWallMap>();
            Assert.Equal(n, walls.m_iNumRoom);
            // A passage shows where a room has a neighbour (the last room opens right onto the boss room).
            var open = new[] { ("Haut", i > 0), ("Bas", i < 3), ("Gauche", j > 0), ("Droite", j < 3 || n == 15) };
            foreach (var (side, passage) in open)
            {
                Assert.Equal(passage, room.transform.Find(side + "P").gameObject.activeSelf);
                Assert.Equal(!passage, room.transform.Find(side + "W").gameObject.activeSelf);
            }
        }
        // Only the 15 middle rooms are clones; the start and boss rooms are the scene objects
        // placed in the map.
        Assert.Equal(15, map.Cast<Transform>().Count(t => t.name.EndsWith("(Clone)")));
        NoErrors();
    }

    [Fact]
    public void TheFixedLayoutPutsItsRoomsInTheirSlots()
    {
        var tab = Map(true, 8);
        // Pairs of slot index and prefab index that the fixed layout yields with eight prefabs;
        // other slots are not checked.
        var slots = new[] { (4, 1), (5, 4), (9, 0), (10, 3), (11, 7), (15, 5) };
        foreach (var (slot, prefab) in slots)
            Assert.Equal("Room" + prefab + "(Clone)", tab[slot].GetComponent<InfoRoom>().infoRoom.name);
        NoErrors();
    }

    // Bridges and their obstacles, with the path points the generator checks.
    static (GameObject[] bridges, GameObject[] obstacles) Bridges(bool rand, int odds, int proba, int count = 6)
    {
        var root = Make("Bridges", null);
        var gen = root.AddComponent<GenerateurPonts>();
        gen.Pont = Enumerable.Range(0, count).Select(i => Make("Pont" + i, root.transform)).ToArray();
        gen.Obstacle = Enumerable.Range(0, count).Select(i => Make("Obstacle" + i, root.transform)).ToArray();
        gen.Points = Enumerable.Range(0, 3).Select(i => Make("Point" + i, root.transform)).ToArray();
        gen.Points[2].transform.position = new Vector3(50, 0, 30);
        gen.RandPont = rand;
        gen.RandomeObstacle = odds;
        gen.ProbaRandome = proba;
        root.SetActive(true);
        Steps(3);
        return (gen.Pont, gen.Obstacle);
    }

    [Fact]
    public void D2_TheBridgesAreSwappedForObstaclesByTheOddsAndThePathsHold()
    {
        // With 12 pairs, odds 2 and proba 0, each pair must show exactly one of its two objects,
        // and both kinds must appear somewhere.
        var (bridges, obstacles) = Bridges(true, 2, 0, 12);
        for (int i = 0; i < bridges.Length; i++) Assert.NotEqual(bridges[i].activeSelf, obstacles[i].activeSelf);
        Assert.Contains(bridges, b => b.activeSelf);
        Assert.Contains(obstacles, o => o.activeSelf);
        NoErrors();
    }

    [Theory]
    [InlineData(true, 0, false)] // every draw hits: all obstacles
    [InlineData(true, 1, true)]  // no draw hits: all bridges
    [InlineData(false, 0, null)] // not random: the scene is left as it is
    public void TheDrawDecidesEachBridge(bool rand, int proba, bool? bridge)
    {
        var (bridges, obstacles) = Bridges(rand, 1, proba);
        // A null expectation means both bridges and obstacles stay active as built. For (true, 0,
        // false), every bridge is hidden and every obstacle shown.
        Assert.All(bridges, b => Assert.Equal(bridge ?? true, b.activeSelf));
        Assert.All(obstacles, o => Assert.Equal(bridge == null || !bridge.Value, o.activeSelf));
        NoErrors();
    }
}
