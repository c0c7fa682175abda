/*
 * Checks the gates built by MakeGate. When a gate opens, its animator's "open" bool is set, the
 * herse collider becomes a trigger and both pillar colliders are disabled. It opens once every
 * player is in its zone, turns player one toward the crossing direction, holds the players still,
 * then walks them across and closes behind them. AGateOpensByItsKind varies the gate type and
 * whether the room has an InfoRoom.
 */
using UnityEngine;
using Xunit;
using static DungeonParts;
using static HeroFixture;
using O = ZoneDetectionHerse.Orientation;
using D = ZoneDetectionHerse.Direction;

public class D4_GatesTests : StandinTest
{
    /// <summary>
    /// Open only when all four conditions hold at once.
    /// </summary>
    static bool Open(Gate g) => g.Herse.GetComponent<Animator>().GetBool("open") && g.Herse.GetComponent<BoxCollider>().isTrigger
        && !g.PillarD.GetComponent<BoxCollider>().enabled && !g.PillarG.GetComponent<BoxCollider>().enabled;

    [Theory]
    [InlineData(1, O.Horizontal, D.Gauche, -1, 0)]
    [InlineData(1, O.Horizontal, D.Droite, 1, 0)]
    [InlineData(1, O.Vertical, D.Gauche, 0, 1)]
    [InlineData(2, O.Vertical, D.Droite, 0, -1)]
    public void D4_AnOpenRoomsGateOpensForThePlayersWalksThemAcrossAndClosesBehind(int players, O orientation, D direction, int x, int z)
    {
        var f = Heroes(players);
        var room = MakeRoom(2, 0, pop: false);
        var way = new Vector3(x, 0, z);
        // The gate sits 20 units from player one along the crossing direction.
        var gate = MakeGate(room.Tab, 0, orientation, direction, f.P1.Position + way * 20);
        Steps(2);
        Enter(gate.Zone.gameObject, f.P1.TrapsActivator);
        Steps(2);
        if (players == 2)
        {
            Assert.False(Open(gate));
            Enter(gate.Zone.gameObject, f.P2.TrapsActivator);
            Steps(1);
        }
        Assert.True(Open(gate));
        Assert.True(Vector3.Distance(way, f.P1.Root.transform.forward) < 0.01f);
        var start = System.Array.ConvertAll(f.Heroes, h => h.Position);
        // Worked timing: 45 steps after opening the players are still still. By step 95 each moves
        // at 9 along the way. By step 155 the gate is shut and each player has moved 17–19 units
        // along the way.
        Steps(45);
        Assert.All(f.Heroes, h => Assert.Equal(Vector3.zero, h.Body.velocity));
        Steps(50);
        Assert.All(f.Heroes, h => Assert.Equal(way * 9, h.Body.velocity));
        Assert.True(Open(gate));
        Steps(60);
        Assert.False(gate.Herse.GetComponent<Animator>().GetBool("open"));
        Assert.False(gate.Herse.GetComponent<BoxCollider>().isTrigger);
        Assert.True(gate.PillarD.GetComponent<BoxCollider>().enabled && gate.PillarG.GetComponent<BoxCollider>().enabled);
        for (int i = 0; i < players; i++)
            Assert.InRange(Vector3.Dot(f.Heroes[i].Position - start[i], way), 17, 19);
        NoErrors();
    }

    [Theory]
    [InlineData(0, true, false)]  // an entry waits for its room to unlock
    [InlineData(1, true, true)]   // an exit opens whatever the lock
    [InlineData(0, false, false)] // a room without InfoRoom has no entries
    [InlineData(1, false, true)]  // and its exits hide the gate's mesh
    public void AGateOpensByItsKind(int type, bool infoRoom, bool opens)
    {
        var f = Heroes();
        var room = infoRoom ? MakeRoom(2, 0, pop: false).Tab : Make("Plain room", null);
        var gate = MakeGate(room, type, O.Horizontal, D.Droite, new Vector3(20, 0, 0));
        // The bars are enabled only for a room with an InfoRoom.
        gate.Bars.enabled = infoRoom;
        Steps(1);
        // The lock is set after the first step, so an entry gate meets a locked room.
        if (infoRoom) room.GetComponent<InfoRoom>().m_bLock = true;
        Enter(gate.Zone.gameObject, f.P1.TrapsActivator);
        Steps(2);
        Assert.Equal(infoRoom, gate.Lock.activeSelf);
        Assert.Equal(opens, gate.Herse.GetComponent<BoxCollider>().isTrigger);
        Assert.Equal(opens && infoRoom, gate.Herse.GetComponent<Animator>().GetBool("open"));
        // The herse mesh is hidden only when an exit of a room without an InfoRoom opens.
        Assert.Equal(!(opens && !infoRoom), gate.Herse.GetComponent<MeshRenderer>().enabled);
        Steps(60);
        // The way is +x, so a crossing player moves at x velocity 9 and a blocked one stays at 0.
        Assert.Equal(opens ? 9 : 0, f.P1.Body.velocity.x);
        NoErrors();
    }
}
