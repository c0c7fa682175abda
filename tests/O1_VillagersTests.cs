/*
 * Runs villager gathering in a small scene seen from above. A left click or drag box selects
 * villagers, and a right click on a tree or rock sends them to gather. Full loads go to the
 * nearest hut or forum and into the stock, then the villager heads back to work. The constructor
 * builds an inactive village root with camera, ground, home goal, selection panel and stock;
 * Villager and Resource add to it, and Start activates it all at once. Mouse and Click turn world
 * points into screen points through the camera, and tests wait for the stock to move away from
 * 1000.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class O1_VillagersTests : StandinTest
{
    // A village seen from a camera 30 above, looking down (+x right, +z up on the screen).
    readonly GameObject root;
    readonly Camera cam;
    readonly GameObject home, ui;

    public O1_VillagersTests()
    {
        root = new GameObject("Village");
        root.SetActive(false);
        // Euler(90, 0, 0) points the camera straight down.
        var c = Make("Camera", "MainCamera", new Vector3(0, 30, 0), false);
        c.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam = c.AddComponent<Camera>();
        Make("Ground", "Untagged", new Vector3(0, -1, 0)).GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        // Home is every villager's goal; the first test expects a right click on open ground to
        // end with the villager standing on it.
        home = Make("Home", "Untagged", new Vector3(0, 0, -8), false);
        ui = Make("UiCitizen", "Untagged", Vector3.zero, false);
        Make("Stock", "Untagged", Vector3.zero, false).AddComponent<GestionRessources>();
    }

    GameObject Make(string name, string tag, Vector3 at, bool collider = true, Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent ?? root.transform, false);
        go.transform.position = at;
        if (collider) go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Builds a villager tagged Agent; the icon under its feet is shown only while it is selected,
    /// which Chosen reads.
    /// </summary>
    SelectionUnite Villager(Vector3 at)
    {
        var go = Make("Villager", "Agent", at);
        go.AddComponent<NavMeshAgent>();
        var s = go.AddComponent<SelectionUnite>();
        s.goal = home;
        s.MyIconUnderFeet = Make("Icon", "Untagged", at, false, go.transform);
        s.MyCharacter = Make("Model", "Untagged", at, false, go.transform);
        s.MyCharacter.AddComponent<Animation>();
        s.UiCitizen = ui.transform;
        return s;
    }

    StatTree Resource(string tag, Vector3 at, int life = 100, int max = 0, int workers = 0)
    {
        var r = Make(tag, tag, at).AddComponent<StatTree>();
        r.LifeRessource = life; r.MaxOuvrier = max; r.Ouvrier = workers;
        r.ZoneFarm = new Transform[max];
        // Farm slots sit one unit in front of the resource, 2 apart: for max 2 they land at x − 1
        // and x + 1, z − 1.
        for (int i = 0; i < max; i++) r.ZoneFarm[i] = Make("Slot", "Untagged", at + new Vector3(i * 2 - 1, 0, -1), false, r.transform).transform;
        return r;
    }

    void Start() { root.SetActive(true); Host.Frame(); }

    void Mouse(Vector3 world) { var p = cam.WorldToScreenPoint(world); Host.SetMousePosition(new Vector3(p.x, p.y, 0)); }

    void Click(int button, Vector3 world)
    {
        Mouse(world);
        Host.SetMouseButton(button, true); Host.Frame();
        Host.SetMouseButton(button, false); Host.Frame();
    }

    /// <summary>
    /// Runs at most 900 frames, so a wait whose condition never comes true still stops.
    /// </summary>
    static void RunUntil(System.Func<bool> done) { for (int i = 0; i < 900 && !done(); i++) Host.Frame(); }
    static bool Chosen(SelectionUnite s) => s.MyIconUnderFeet.activeSelf;
    /// <summary>
    /// Reads the private load counter named by field, such as bois or stone.
    /// </summary>
    static int Carried(SelectionUnite s, string field) => (int)typeof(SelectionUnite).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s);
    static float Dist(Component a, Component b) => Vector3.Distance(a.transform.position, b.transform.position);

    [Fact]
    public void ASelectedVillagerCutsATreeCarriesTheWoodToTheNearestHutAndGoesBack()
    {
        var v = Villager(Vector3.zero);
        // The hut at (10, 0, 8) is 8 from the tree; the far one at (−10, 0, 8) is about 21.5 away.
        var tree = Resource("Tree", new Vector3(10, 0, 0));
        Make("FarHut", "Cabanne", new Vector3(-10, 0, 8));
        var hut = Make("Hut", "Cabanne", new Vector3(10, 0, 8));
        Start();
        Assert.False(Chosen(v));
        Assert.False(ui.activeSelf);

        Click(0, v.transform.position);
        Assert.True(Chosen(v));
        Assert.True(ui.activeSelf);
        Click(1, tree.transform.position);
        // Each cut removes 10 life and adds 10 wood: 90 after the first cut, and at 20 carried the
        // load goes off to the hut.
        Host.Run(3.5f);
        Assert.True(Dist(v, tree) < 1.2f);
        Assert.Equal(90, tree.LifeRessource);
        Host.Run(5f);
        Assert.Equal(80, tree.LifeRessource);
        Assert.Equal(20, Carried(v, "bois"));
        RunUntil(() => GestionRessources.iWood != 1000);
        Assert.Equal(1020, GestionRessources.iWood);
        Assert.True(Dist(v, hut.transform) < 1.2f);
        Assert.Equal(0, Carried(v, "bois"));
        Host.Run(3f);
        Assert.True(Dist(v, tree) < 1.2f);
        Host.Run(5f);
        Assert.Equal(70, tree.LifeRessource);

        // A right click on open ground stops the work: the villager walks and ends on its home
        // goal, and the tree keeps 70.
        Click(1, new Vector3(-5, 0, 5));
        Host.Run(1f);
        Assert.True(v.MyCharacter.GetComponent<Animation>().IsPlaying("Walk"));
        Host.Run(3f);
        Assert.Equal(home.transform.position, v.transform.position);
        Assert.Equal(70, tree.LifeRessource);
        NoErrors();
    }

    [Fact]
    public void AClickSelectsTheVillagerUnderTheCursorAndABoxSelectsThoseInside()
    {
        var a = Villager(new Vector3(-6, 0, 0));
        var b = Villager(new Vector3(0, 0, 0));
        var c = Villager(new Vector3(6, 0, 4));
        Start();

        Click(0, a.transform.position);
        Assert.True(Chosen(a)); Assert.False(Chosen(b)); Assert.False(Chosen(c));
        Click(0, b.transform.position);
        Assert.False(Chosen(a)); Assert.True(Chosen(b));
        // A click at this fixed screen point leaves the selection as it was.
        Host.SetMousePosition(new Vector3(900, 100, 0));
        Host.SetMouseButton(0, true); Host.Frame(); Host.SetMouseButton(0, false); Host.Frame();
        Assert.True(Chosen(b));
        // A click on empty ground at (−3, 0, 6) clears the selection and hides the panel.
        Click(0, new Vector3(-3, 0, 6));
        Assert.False(Chosen(b));
        Assert.False(ui.activeSelf);

        // Drag from above-left of b to below-right of c: b and c fall inside, a does not.
        Mouse(new Vector3(-2, 0, 6));
        Host.SetMouseButton(0, true); Host.Frame();
        Mouse(new Vector3(8, 0, -2)); Host.Frame();
        Host.SetMouseButton(0, false); Host.Frame(); Host.Frame();
        Assert.False(Chosen(a)); Assert.True(Chosen(b)); Assert.True(Chosen(c));
        Assert.True(ui.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AFullRockSendsTheMinerToTheFreeRockNearestItAndTheStoneReachesTheStock()
    {
        var v = Villager(new Vector3(-10, 0, 0));
        // The full rock has its single slot taken. Of the free rocks, the one at (5, 0, 6) is 5
        // from it and the one at (−10, 0, 6) is 10, though the latter is nearer the miner, so the
        // choice goes by distance from the clicked rock.
        var full = Resource("Rock", new Vector3(0, 0, 6), max: 1, workers: 1);
        var farFree = Resource("Rock", new Vector3(-10, 0, 6), max: 1);
        var nearFree = Resource("Rock", new Vector3(5, 0, 6), max: 2);
        var hut = Make("Hut", "Cabanne", new Vector3(5, 0, -4));
        Start();

        Click(0, v.transform.position);
        Click(1, full.transform.position);
        Host.Frame();
        Assert.Equal(new[] { 1, 0, 1 }, new[] { full.Ouvrier, farFree.Ouvrier, nearFree.Ouvrier });
        // The miner heads for the first free slot of that rock.
        Assert.Equal(nearFree.ZoneFarm[0].position, v.GetComponent<NavMeshAgent>().destination);
        Host.Run(10f);
        Assert.Equal(80, nearFree.LifeRessource);
        RunUntil(() => GestionRessources.iStone != 1000);
        Assert.Equal(1020, GestionRessources.iStone);
        Assert.True(Dist(v, hut.transform) < 1.2f);
        // Stone goes only to the stone stock; wood stays at 1000.
        Assert.Equal(1000, GestionRessources.iWood);
        Host.Run(3f);
        // Back at work, the miner returns to exactly the same slot.
        Assert.Equal(nearFree.ZoneFarm[0].position, v.transform.position);

        // A second miner clicks the rock with a free slot and takes its second slot.
        var w = Villager(new Vector3(5, 0, 0));
        // One frame lets the new villager start before it is clicked.
        Host.Frame();
        Click(0, w.transform.position);
        Click(1, nearFree.transform.position);
        Assert.Equal(2, nearFree.Ouvrier);
        Assert.Equal(nearFree.ZoneFarm[1].position, w.GetComponent<NavMeshAgent>().destination);

        // Sent on to the full rock, it gives its slot back and takes it again as the free one nearest.
        Click(1, full.transform.position);
        Host.Frame();
        Assert.Equal(new[] { 1, 0, 2 }, new[] { full.Ouvrier, farFree.Ouvrier, nearFree.Ouvrier });
        NoErrors();
    }

    /// <summary>
    /// Where the load is dropped depends on the building: within 1.2 of a hut or within 4 of a
    /// forum, and no more than 0.1 closer than that.
    /// </summary>
    [Theory]
    [InlineData("Cabanne", 1.2f)]
    [InlineData("Forum", 4f)]
    public void TheLoadIsDeliveredWithinTheReachOfAHutOrAForum(string tag, float reach)
    {
        var v = Villager(Vector3.zero);
        var tree = Resource("Tree", new Vector3(4, 0, 0));
        var store = Make(tag, tag, new Vector3(4, 0, 9));
        Start();
        Click(0, v.transform.position);
        Click(1, tree.transform.position);
        Host.Run(6.5f);
        Assert.Equal(20, Carried(v, "bois"));
        RunUntil(() => GestionRessources.iWood != 1000);

        Assert.Equal(1020, GestionRessources.iWood);
        Assert.InRange(Dist(v, store.transform), reach - 0.1f, reach);
        NoErrors();
    }

    [Fact]
    public void ASpentTreeIsRemovedAndTheWoodcutterMovesToTheNearestTree()
    {
        var v = Villager(Vector3.zero);
        // Life 10 means one cut spends this tree; the tree at (5, 0, 6) is 6 from it and the one
        // at (−3, 0, 0) is 8, so the woodcutter takes the first.
        var first = Resource("Tree", new Vector3(5, 0, 0), life: 10);
        Resource("Tree", new Vector3(-3, 0, 0));
        var next = Resource("Tree", new Vector3(5, 0, 6));
        Start();
        Click(0, v.transform.position);
        Click(1, first.transform.position);
        Host.Run(2f);
        Assert.False(first);
        Assert.Equal(10, Carried(v, "bois"));
        Host.Run(2f);
        Assert.True(Dist(v, next) < 1.2f);
        Host.Run(5f);
        Assert.Equal(90, next.LifeRessource);
        // The 10 from the spent tree plus one new cut make 20.
        Assert.Equal(20, Carried(v, "bois"));
        NoErrors();
    }

    [Fact]
    public void AMinerSentToATreeOnItsWayToTheHutCutsThereDeliversBothAndGoesBackToTheTree()
    {
        var v = Villager(Vector3.zero);
        var rock = Resource("Rock", new Vector3(-5, 0, 4), max: 1);
        var tree = Resource("Tree", new Vector3(5, 0, 4));
        Make("Hut", "Cabanne", new Vector3(0, 0, -8));
        Start();
        Click(0, v.transform.position);
        Click(1, rock.transform.position);
        RunUntil(() => Carried(v, "stone") == 20);
        // Half a second after its stone load is full, the miner is on its way to the hut when it
        // is redirected.
        Host.Run(0.5f);
        Click(1, tree.transform.position);
        Host.Run(8f);
        RunUntil(() => GestionRessources.iWood != 1000);
        Assert.Equal(1020, GestionRessources.iWood);
        Assert.Equal(1020, GestionRessources.iStone);
        Host.Run(5f);
        Assert.True(Dist(v, tree) < 1.2f);
        // The rock stays at 80, so the miner does not go back to it.
        Assert.Equal(80, rock.LifeRessource);
        NoErrors();
    }

    [Fact]
    public void TheLastLoadOfAVillagerWhoseOnlyTreeRanOutReachesTheStock()
    {
        var v = Villager(Vector3.zero);
        var tree = Resource("Tree", new Vector3(5, 0, 0), life: 10);
        var hut = Make("Hut", "Cabanne", new Vector3(5, 0, 6));
        Start();
        Click(0, v.transform.position);
        Click(1, tree.transform.position);
        Host.Run(2f);
        Assert.False(tree);
        Assert.Equal(10, Carried(v, "bois"));
        RunUntil(() => GestionRessources.iWood != 1000);
        // A half load of 10 is still delivered once the tree is gone.
        Assert.Equal(1010, GestionRessources.iWood);
        Assert.True(Dist(v, hut.transform) < 1.2f);
        Assert.Equal(0, Carried(v, "bois"));
        Host.Run(3f);
        // With no tree left, nothing more is gathered.
        Assert.Equal(1010, GestionRessources.iWood);
        NoErrors();
    }
}
