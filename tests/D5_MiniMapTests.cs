/*
 * Checks that GestionMiniMap sets each room's image and moves a cursor. A room without enemies
 * gets the empty sprite, one with an enemy the full sprite, and an inactive room no sprite; the
 * boss image keeps its own sprite. RoomMiniMap's Herse child shows while its room is locked. The
 * cursor follows player one into each room. MiniMapCam ends with world angles (90, 0, 0) even
 * under a tilted rig.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DungeonParts;
using static HeroFixture;

public class D5_MiniMapTests : StandinTest
{
    [Fact]
    public void D5_TheMiniMapMarksEmptyAndLockedRoomsAndFollowsPlayerOne()
    {
        var f = Heroes();
        // Rooms 0 and 2 have no enemies, room 3 is the boss room; room 2's tab is deactivated.
        var rooms = new[] { MakeRoom(0, 0), MakeRoom(1, 1), MakeRoom(2, 0), MakeRoom(3, 1, boss: true) };
        rooms[2].Tab.SetActive(false);
        Sprite full = new Sprite(), empty = new Sprite(), boss = new Sprite();
        var map = Make("MiniMap", null, typeof(RectTransform));
        var images = Enumerable.Range(0, 4).Select(i =>
        {
            var image = Make("Room" + i, map.transform, typeof(RectTransform)).AddComponent<Image>();
            image.transform.position = new Vector3(10 * i, 5, 0);
            var herse = Make("Herse", image.transform, typeof(RectTransform));
            herse.SetActive(false);
            Set(image.gameObject.AddComponent<RoomMiniMap>(), "enfant", herse);
            return image;
        }).ToArray();
        images[3].sprite = boss;
        var cursor = Make("Curseur", map.transform, typeof(RectTransform));
        var mini = map.AddComponent<GestionMiniMap>();
        // Index 0 holds the full sprite and index 1 the empty one.
        Set(mini, "m_TabSprite", new[] { full, empty });
        Set(mini, "m_ImageRoom", images);
        Set(mini, "m_Room", rooms.Select(r => r.Tab).ToArray());
        Set(mini, "Curseur", cursor);
        var rig = Make("Rig", null);
        // The rig is tilted so that the camera check reads a world rotation, not an untouched
        // default.
        rig.transform.eulerAngles = new Vector3(0, 45, 30);
        var cam = Make("MiniMapCam", rig.transform);
        cam.AddComponent<MiniMapCam>();
        map.SetActive(true);
        rig.SetActive(true);
        Steps(2);
        GameObject Herse(int i) => images[i].transform.GetChild(0).gameObject;
        Assert.Equal(new Vector3(90, 0, 0), cam.transform.eulerAngles);
        Assert.Same(empty, images[0].sprite);
        Assert.Same(full, images[1].sprite);
        Assert.False(Herse(1).activeSelf);
        Assert.Null(images[2].sprite);
        // Before anyone enters, the cursor sits on room 0's image.
        Assert.Equal(images[0].transform.position, cursor.transform.position);

        Enter(rooms[1].Tab, f.P1.TrapsActivator);
        Steps(2);
        Assert.True(Herse(1).activeSelf);
        Assert.Equal(images[1].transform.position, cursor.transform.position);
        Object.Destroy(rooms[1].Enemies[0]);
        Steps(2);
        // After its only enemy dies, room 1 switches to the empty sprite and its Herse hides.
        Assert.Same(empty, images[1].sprite);
        Assert.False(Herse(1).activeSelf);

        Enter(rooms[3].Tab, f.P1.TrapsActivator);
        Steps(2);
        Assert.True(Herse(3).activeSelf);
        // The locked boss room shows its Herse but keeps the boss sprite.
        Assert.Same(boss, images[3].sprite);
        Assert.Equal(images[3].transform.position, cursor.transform.position);
        NoErrors();
    }
}
