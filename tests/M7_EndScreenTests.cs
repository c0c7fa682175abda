/*
 * Builds a victory or defeat screen by hand and checks that it stays hidden until a static result
 * flag is set. It then stops time, shows the title and lets the pads pick Retry or Main menu, with
 * arrows snapped to the chosen entry's anchors. Choosing with A loads the scene, clears both flags
 * and restores time, and the screen goes away with the old scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;

public class M7_EndScreenTests : StandinTest
{
    static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Builds an entry with left and right anchors 3 units to either side at the entry's height,
    /// where the arrows must land.
    /// </summary>
    static GameObject Entry(string name, Transform parent, float y)
    {
        var go = Make(name, parent, new Vector3(0, y, 0));
        var anchors = go.AddComponent<Get_Encrage>();
        anchors.Encrage_G = Make("G", go.transform, new Vector3(-3, y, 0)).transform;
        anchors.Encrage_D = Make("D", go.transform, new Vector3(3, y, 0)).transform;
        return go;
    }

    [Theory]
    [InlineData(true, 0, "Victory", "DungeonSolo")]
    [InlineData(false, 1, "Defeat", "MainMenu")]
    public void ResultShowsAndItsEntriesRetryOrGoToTheMainMenu(bool won, int downs, string title, string loaded)
    {
        Host.StartScene("DungeonSolo");
        var root = new GameObject("EndScreen");
        root.SetActive(false);
        var end = root.AddComponent<MenuVictoire>();
        end.Menu = Make("Panel", root.transform, Vector3.zero);
        end.txt = Make("Title", end.Menu.transform, Vector3.zero).AddComponent<Text>();
        end.sousMenu_Menu = Entry("Retry", end.Menu.transform, 1);
        end.sousMenu_Quit = Entry("MainMenu", end.Menu.transform, -1);
        end.fleche_gauche = Make("ArrowLeft", end.Menu.transform, Vector3.zero);
        end.fleche_droite = Make("ArrowRight", end.Menu.transform, Vector3.zero);
        typeof(MenuVictoire).GetField("namescene", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(end, "DungeonSolo");
        root.SetActive(true);
        // A Down before any result must neither show the panel nor stop time.
        var down = new GamePadState(leftY: -1);
        Press(PlayerIndex.One, down);
        Assert.False(end.Menu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Statics.Victoire = won;
        Statics.Defaite = !won;
        Host.Frame();
        Assert.True(end.Menu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(title, end.txt.text);
        // With no Down the pointer stays on Retry, which loads the private scene name; one Down
        // moves it to Main menu.
        for (int i = 0; i < downs; i++) Press(PlayerIndex.Two, down);
        var pointed = downs == 0 ? end.sousMenu_Menu : end.sousMenu_Quit;
        Assert.Equal(pointed.GetComponent<Get_Encrage>().Encrage_G.position, end.fleche_gauche.transform.position);
        Assert.Equal(pointed.GetComponent<Get_Encrage>().Encrage_D.position, end.fleche_droite.transform.position);
        Press(PlayerIndex.One, new GamePadState(buttons: new GamePadButtons(a: true)));
        Assert.Equal(new[] { loaded }, Host.LoadsAsked);
        Assert.Equal(loaded, SceneManager.GetActiveScene().name);
        Assert.False(Statics.Victoire || Statics.Defaite);
        Assert.Equal(1, Time.timeScale);
        Assert.False(root);
        NoErrors();
    }
}
