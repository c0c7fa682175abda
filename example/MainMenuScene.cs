// The engine's part for the first scene: the scene list, and the MainMenu scene built as the engine
// would load it (objects made inactive, fields filled, then activated).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the handles a driver needs after Build: the camera and its sound, the menu, the fighter
/// spawner, the pad checker, the five settings sliders and the two play buttons.
/// </summary>
public class MainMenuScene
{
    /// <summary>
    /// Register hands this list to Host.SetScenes, so every name here is known to the host before
    /// Program starts MainMenu.
    /// </summary>
    public static readonly string[] Scenes = { "MainMenu", "LoadSceneSolo", "LoadSceneCoop", "DungeonSolo", "DungeonCoop" };

    public Camera Camera;
    public AudioSource CameraSound;
    public Menu Menu;
    public Spawn_Skeleton Fighters;
    public MultiPlayerManagerMenu Pads;
    /// <summary>
    /// Slot i holds the slider for settings row i, whose Type_Scrollbar is set to
    /// (Type_Scrollbar)i; Build fills all five slots.
    /// </summary>
    public Get_Scrollbar[] Sliders = new Get_Scrollbar[5];
    public Button SoloButton, CoopButton;

    /// <summary>Gives the stand-in the scene list and builds MainMenu whenever it loads.</summary>
    public static void Register(System.Action<MainMenuScene> built = null)
    {
        Host.SetScenes(Scenes);
        // The handler fires on every scene load, so it checks the name first. Each load of
        // MainMenu builds a fresh set of objects and passes it to built, which may be null.
        // Calling Register twice adds a second handler, so the scene would be built twice.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "MainMenu") built?.Invoke(Build()); };
    }

    /// <summary>
    /// A root (null parent) starts inactive, so its components do not wake while Build is still
    /// filling their fields. A child starts active but stays inactive in hierarchy under its
    /// inactive root. SetParent with false keeps local values, and the position is then set in
    /// world space.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        go.SetActive(parent != null);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Builds a menu entry with two anchor children, G on the left and D on the right. Entries
    /// directly under the Menu root place their anchors 3 units out, and deeper entries place them
    /// 6 units out. For example, Entry("Play", t, 4) puts G at (-3,4,0) and D at (3,4,0). Pointed
    /// compares these anchors with the arrows' positions.
    /// </summary>
    static Get_Encrage Entry(string name, Transform parent, float y)
    {
        float x = parent.name == "Menu" ? 3 : 6;
        var go = Make(name, parent, new Vector3(0, y, 0));
        var anchors = go.AddComponent<Get_Encrage>();
        anchors.Encrage_G = Make("G", go.transform, new Vector3(-x, y, 0)).transform;
        anchors.Encrage_D = Make("D", go.transform, new Vector3(x, y, 0)).transform;
        return anchors;
    }

    /// <summary>
    /// Every field is wired while the roots are still inactive. Activation comes last, so scripts
    /// receive their wake messages with their fields already set.
    /// </summary>
    public static MainMenuScene Build()
    {
        var s = new MainMenuScene();
        var rig = Make("CameraRig", null, Vector3.zero);
        s.CameraSound = rig.AddComponent<AudioSource>();
        var cam = Make("Main Camera", rig.transform, new Vector3(0, 0, -10));
        // The tag lets lookups by MainCamera, such as Camera.main, find this camera.
        cam.tag = "MainCamera";
        s.Camera = cam.AddComponent<Camera>();
        cam.AddComponent<ContrastEnhance>();

        var statics = Make("Statics", null, Vector3.zero);
        statics.AddComponent<Statics>();

        var prefabs = Make("Prefabs", null, Vector3.zero);
        var rag = Make("RagSkeleton", prefabs.transform, Vector3.zero);
        rag.AddComponent<EnableFalling>();

        var root = Make("Menu", null, Vector3.zero);
        var t = root.transform;
        var menu = s.Menu = root.AddComponent<Menu>();
        menu.SetType_Menu = Menu.Type_Menu.Principal;
        menu._cam = s.Camera;
        menu.SoundMovement = new AudioClip { name = "Move" };
        menu.SoundValidate = new AudioClip { name = "Validate" };
        menu.fleche_gauche = Make("ArrowLeft", t, Vector3.zero);
        menu.fleche_droite = Make("ArrowRight", t, Vector3.zero);
        // The main entries are stacked 2 units apart, from Play at y=4 down to Quit at y=-2, with
        // the separator bars set between them in field order.
        menu.Menu_Play = Entry("Play", t, 4).gameObject;
        menu.Inter_Barre1 = Make("Bar1", t, Vector3.zero);
        menu.Menu_Settings = Entry("Settings", t, 2).gameObject;
        menu.Inter_Barre2 = Make("Bar2", t, Vector3.zero);
        menu.Menu_Credits = Entry("Credits", t, 0).gameObject;
        menu.Inter_Barre3 = Make("Bar3", t, Vector3.zero);
        menu.Menu_Quit = Entry("Quit", t, -2).gameObject;

        menu.SousMenu_Play = Make("PlayMenu", t, Vector3.zero);
        menu.sousMenu_Play_1 = Entry("Solo", menu.SousMenu_Play.transform, 3).gameObject;
        menu.sousMenu_Play_2 = Entry("Coop", menu.SousMenu_Play.transform, 2).gameObject;
        s.SoloButton = menu.sousMenu_Play_1.AddComponent<Button>();
        s.CoopButton = menu.sousMenu_Play_2.AddComponent<Button>();

        menu.SousMenu_Settings = Make("SettingsMenu", t, Vector3.zero);
        string[] names = { "GeneralVolume", "MusicVolume", "SoundVolume", "Brightness", "Contrast" };
        var rows = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Row i sits at y = 1 - i, so GeneralVolume is at 1 and Contrast at -3. The cast below
            // needs Type_Scrollbar's values 0 to 4 to follow the same order as names.
            rows[i] = Entry(names[i], menu.SousMenu_Settings.transform, 1 - i).gameObject;
            var slider = s.Sliders[i] = rows[i].AddComponent<Get_Scrollbar>();
            slider.SetType_Scrollbar = (Get_Scrollbar.Type_Scrollbar)i;
            slider._scrollbar = rows[i].AddComponent<Scrollbar>();
        }
        menu.sousMenu_Settings_1 = rows[0];
        menu.sousMenu_Settings_2 = rows[1];
        menu.sousMenu_Settings_3 = rows[2];
        menu.sousMenu_Settings_4 = rows[3];
        menu.sousMenu_Settings_5 = rows[4];
        menu.SousMenu_Credit = Make("CreditsMenu", t, Vector3.zero);
        menu.sousMenu_Credit_1 = Entry("CreditsText", menu.SousMenu_Credit.transform, 0).gameObject;

        var fighters = s.Fighters = root.AddComponent<Spawn_Skeleton>();
        fighters.Skeleton = Make("Fighter1", t, Vector3.zero);
        fighters.Skeleton2 = Make("Fighter2", t, Vector3.zero);
        fighters.RagSkeleton = rag;
        fighters.spawnJoueur1 = Make("Spawn1", t, new Vector3(-5, 0, 5)).transform;
        fighters.spawnJoueur2 = Make("Spawn2", t, new Vector3(5, 0, 5)).transform;
        fighters.spawnRagSkeleton = Make("SpawnRag", t, new Vector3(0, 0, 8)).transform;

        var pads = Make("PadCheck", null, Vector3.zero);
        s.Pads = pads.AddComponent<MultiPlayerManagerMenu>();
        // PlayButton1 and PlayButton2 are non-public fields, so they are set by reflection. If
        // either field is renamed, GetField returns null and this line throws a
        // NullReferenceException.
        typeof(MultiPlayerManagerMenu).GetField("PlayButton1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(s.Pads, menu.sousMenu_Play_1);
        typeof(MultiPlayerManagerMenu).GetField("PlayButton2", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(s.Pads, menu.sousMenu_Play_2);

        // Only these four roots are switched on. Prefabs is left out, so the RagSkeleton handed to
        // the spawner stays inactive.
        foreach (var go in new[] { rig, statics, root, pads }) go.SetActive(true);
        return s;
    }

    /// <summary>The entry the arrows point at: the one whose anchors hold them.</summary>
    public string Pointed()
    {
        // GetComponentsInChildren without includeInactive skips entries under inactive submenus,
        // so only entries currently shown can match.
        foreach (var anchors in Menu.GetComponentsInChildren<Get_Encrage>())
            if (anchors.Encrage_G.position == Menu.fleche_gauche.transform.position && anchors.Encrage_D.position == Menu.fleche_droite.transform.position)
                return anchors.name;
        // An empty string means no shown entry has its G anchor on the left arrow and its D anchor
        // on the right arrow.
        return "";
    }
}
