/*
 * Follows a room encounter built by MakeRoom and MakeGate. Enemies stay hidden until every
 * player's trap activator is inside the room trigger at the same time. Then they show, the room
 * locks and the gate's lock appears. Destroying all enemies unlocks the room, marks it empty,
 * hides the lock and drops a single barrel clone at the chest spot. Further tests cover the boss
 * room and the PopEnemies and GestionRoom pair.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static DungeonParts;
using static HeroFixture;

public class D3_RoomEncounterTests : StandinTest
{
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void D3_TheRoomShowsItsEnemiesLocksWhileTheyLiveThenDropsABarrel(int players)
    {
        var f = Heroes(players);
        var room = MakeRoom(3, 2);
        var gate = MakeGate(room.Tab, 0, default, default, Vector3.zero);
        Steps(2);
        Assert.All(room.Enemies, e => Assert.False(e.activeSelf));
        Enter(room.Tab, f.P1.TrapsActivator);
        Steps(2);
        // Player one's numRoom takes the room number on entry, before a coop partner has entered.
        Assert.Equal(3, f.P1.J1.numRoom);
        if (players == 2)
        {
            Assert.All(room.Enemies, e => Assert.False(e.activeSelf));
            Enter(room.Tab, f.P2.TrapsActivator);
            Steps(2);
        }
        Assert.All(room.Enemies, e => Assert.True(e.activeSelf));
        Assert.True(room.Info.m_bLock);
        Assert.True(gate.Lock.activeSelf);
        Assert.Empty(Clones("Barrel"));

        // With one enemy left, the room stays locked; the barrel waits for the last one.
        Object.Destroy(room.Enemies[0]);
        Steps(2);
        Assert.True(room.Info.m_bLock);
        Object.Destroy(room.Enemies[1]);
        Steps(3);
        var barrel = Assert.Single(Clones("Barrel"));
        Assert.Same(room.Prefab.transform, barrel.transform.parent);
        Assert.Equal(room.Coffre.transform.position, barrel.transform.position);
        Assert.False(room.Info.m_bLock);
        Assert.True(room.Info.SalleVide);
        Assert.False(gate.Lock.activeSelf);
        // Five more steps still leave a single barrel, so the drop happens once.
        Steps(5);
        Assert.Single(Clones("Barrel"));
        NoErrors();
    }

    [Fact]
    public void InCoopTheRoomWaitsForBothPlayersInsideTogether()
    {
        var f = Heroes(2);
        var room = MakeRoom(1, 1);
        Steps(2);
        // Player one leaves before player two enters, so the room never sees both inside together
        // and stays closed.
        Enter(room.Tab, f.P1.TrapsActivator);
        Exit(room.Tab, f.P1.TrapsActivator);
        Enter(room.Tab, f.P2.TrapsActivator);
        Steps(2);
        Assert.False(room.Enemies[0].activeSelf);
        Assert.False(room.Info.m_bLock);
        Enter(room.Tab, f.P1.TrapsActivator);
        Steps(1);
        Assert.True(room.Enemies[0].activeSelf);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void TheBossRoomLocksOnEntryAndOpensOnceItsSpotIsEmpty(int players)
    {
        var f = Heroes(players);
        // Boss room 16 locks only after all players are in, opens once its enemy is destroyed, and
        // drops no barrel.
        var room = MakeRoom(16, 1, boss: true);
        Steps(2);
        foreach (var h in f.Heroes) { Assert.False(room.Info.m_bLock); Enter(room.Tab, h.TrapsActivator); }
        Steps(1);
        Assert.True(room.Info.m_bLock);
        Object.Destroy(room.Enemies[0]);
        Steps(2);
        Assert.False(room.Info.m_bLock);
        Assert.True(room.Info.SalleVide);
        Assert.Empty(Clones("Barrel"));
        NoErrors();
    }

    [Fact]
    public void PopEnemiesShowsItsChildrenWhileAPlayerIsInAndGestionRoomOpensOnceTheyAreGone()
    {
        var f = Heroes(2);
        var root = Make("Spawn", null);
        root.AddComponent<PopEnemies>();
        var enemies = Enumerable.Range(0, 2).Select(i => Make("Enemy" + i, root.transform)).ToArray();
        var arena = Make("Arena", null);
        var guard = Make("Guard", arena.transform);
        var holder = Make("Bars", null);
        var bars = Enumerable.Range(0, 2).Select(i => Make("Barricade" + i, holder.transform)).ToArray();
        Set(arena.AddComponent<GestionRoom>(), "m_goBarricade", bars);
        foreach (var go in new[] { root, arena, holder }) go.SetActive(true);
        Steps(2);
        Assert.False(enemies[1].activeSelf);
        // PopEnemies shows its children while at least one activator is inside and hides them when
        // the last one leaves, with no step between.
        Enter(root, f.P1.TrapsActivator);
        Enter(root, f.P2.TrapsActivator);
        Exit(root, f.P1.TrapsActivator);
        Assert.True(enemies[1].activeSelf);
        Exit(root, f.P2.TrapsActivator);
        Assert.False(enemies[1].activeSelf);

        // GestionRoom keeps its barricades on while the arena has a child, and turns them off once
        // the guard is destroyed.
        Steps(2);
        Assert.All(bars, b => Assert.True(b.activeSelf));
        Object.Destroy(guard);
        Steps(2);
        Assert.All(bars, b => Assert.False(b.activeSelf));
        NoErrors();
    }
}
