/*
 * Drives four scene behaviours through the shared scene helpers and checks each one. First, walls
 * fade while see-through triggers overlap them. Second, a zone hides two map objects only for
 * player one's action collider. Third, a sign reveals its child for a Wall-tagged trigger. Fourth,
 * a panel disables the images and texts beneath it while it is active. Objects whose components
 * need fields set are built inactive, so the fields are in place before the components wake.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DungeonParts;
using static HeroFixture;

public class D10_SeeThroughAndRevealTests : StandinTest
{
    static GameObject Wall<T>(string name) where T : Component
    {
        // Each wall gets a renderer, a collider and the fading component T, and starts opaque, so
        // the first alpha reading is 1.
        var wall = Make(name, null, typeof(MeshRenderer), typeof(BoxCollider));
        wall.AddComponent<T>();
        wall.GetComponent<MeshRenderer>().material.color = new Color(0.5f, 0.4f, 0.3f, 1);
        wall.SetActive(true);
        return wall;
    }

    [Fact]
    public void D10_WallsFadeWhileSeeThroughTriggersOverlapAndTheMapsChildrenAndImagesAreHiddenAndShown()
    {
        var f = Heroes();
        var wall = Wall<MakeMeDisapear>("Wall");
        float Alpha() => wall.GetComponent<MeshRenderer>().material.color.a;
        // The unlit wall is read through the shader float "_Opacity", so the shader with this name
        // is registered before that wall is built.
        Host.AddShader("DisapearingUnlit");
        var unlit = Wall<MakeMeDisapearUnlit>("Unlit wall");
        float Opacity() => unlit.GetComponent<MeshRenderer>().material.GetFloat("_Opacity");
        var (near, far) = (Trigger("Near", "Disapear"), Trigger("Far", "Disapear"));
        Steps(2);
        Assert.Equal(1, Alpha());
        Enter(wall, near);
        Enter(wall, far);
        Enter(unlit, near);
        Steps(10);
        // Ten steps after entry the alpha reads 0.75 and the opacity 0.9. A hundred steps later
        // the alpha is 0.27–0.295 and the opacity 0.14.
        Assert.Equal(0.75f, Alpha(), 3);
        Assert.Equal(0.9f, Opacity(), 3);
        Steps(100);
        Assert.InRange(Alpha(), 0.27f, 0.295f);
        Assert.Equal(0.14f, Opacity(), 3);
        // Once near leaves, the unlit wall recovers from 0.14 to 0.19 in five steps. The lit wall,
        // still inside far, holds its alpha.
        Exit(wall, near);
        Exit(unlit, near);
        Steps(5);
        Assert.InRange(Alpha(), 0.27f, 0.295f);
        Assert.Equal(0.19f, Opacity(), 3);
        Exit(wall, far);
        Steps(1);
        // When the last trigger leaves, the colour is restored as Color.white, not the brown it
        // was given.
        Assert.Equal(Color.white, wall.GetComponent<MeshRenderer>().material.color);

        var maps = new[] { Make("MapJ1", null), Make("MapJ2", null) };
        var zone = Trigger("Zone", "Untagged");
        // Inactive while the DisparitionMap fields MapDispaJ1 and MapDispaJ2 are set.
        zone.SetActive(false);
        Set(zone.AddComponent<DisparitionMap>(), "MapDispaJ1", maps[0]);
        Set(zone.GetComponent<DisparitionMap>(), "MapDispaJ2", maps[1]);
        foreach (var go in maps.Append(zone)) go.SetActive(true);
        // A plain trigger leaves the maps shown; only player one's action collider hides them.
        Enter(zone, near);
        Assert.All(maps, m => Assert.True(m.activeSelf));
        Enter(zone, MakeAction(f.P1).gameObject);
        Assert.All(maps, m => Assert.False(m.activeSelf));

        var sign = Make("Sign", null, typeof(BoxCollider));
        var child = Make("Child", sign.transform);
        sign.AddComponent<ShowMyChild>().Child = child;
        sign.SetActive(true);
        // ShowMyChild hides its child from the start, and a non-Wall trigger does not reveal it.
        Assert.False(child.activeSelf);
        Enter(sign, near);
        Assert.False(child.activeSelf);
        Enter(sign, Trigger("Wall", "Wall"));
        Assert.True(child.activeSelf);

        var hud = Make("Hud", null, typeof(RectTransform));
        var image = Make("Image", hud.transform, typeof(RectTransform)).AddComponent<Image>();
        var text = Make("Text", image.transform, typeof(RectTransform)).AddComponent<Text>();
        var panel = Make("Panel", hud.transform, typeof(RectTransform));
        // Inactive while DisableImages is added. Turning the panel on disables the Image and Text
        // under it, leaving the hud's other image alone; turning it off enables them again.
        panel.SetActive(false);
        panel.AddComponent<DisableImages>();
        var icon = Make("Icon", panel.transform, typeof(RectTransform)).AddComponent<Image>();
        var label = Make("Label", icon.transform, typeof(RectTransform)).AddComponent<Text>();
        hud.SetActive(true);
        panel.SetActive(true);
        Assert.False(icon.enabled);
        Assert.False(label.enabled);
        Assert.True(image.enabled && text.enabled);
        panel.SetActive(false);
        Assert.True(icon.enabled);
        Assert.True(label.enabled);
        NoErrors();
    }
}
