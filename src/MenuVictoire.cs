/*
 * Shows an end-of-game panel once Statics.Victoire or Statics.Defaite is set, freezing time and
 * offering two rows: replay the scene named in namescene, or go to MainMenu. Update does all the
 * work each frame. It ticks an unscaled 0.2 s input cooldown, and while either flag is set it
 * keeps the panel visible, writes the result text and reads the first two pads.
 */
using XInputDotNetPure;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuVictoire : MonoBehaviour
{

    /// <summary>
    /// start only marks that the arrows have not been placed yet. Menu and Quit are the two
    /// selectable rows.
    /// </summary>
    private enum Etat_Menu
    {
        Menu,
        Quit,
        start
    }

    private Etat_Menu SetEtat_Menu;

    [Header("Menu")]
    public GameObject Menu;

    //Les sous Menu
    [Header("Sous Menu")]
    public GameObject sousMenu_Menu;
    public GameObject sousMenu_Quit;
    
    //Objets pour les flêches de selections
    [Header("Flêches de selection")]
    public GameObject fleche_gauche;
    public GameObject fleche_droite;

    [SerializeField]
    private GameObject PvpMod;

    //Delai entre mouvements de menu
    
    private float Timer_Menu;
    private float timer = 0.2f;

    //Texte a modifier selon victoire ou défaite
    public Text txt;

    //string de la scene a charger
    [SerializeField]
    private string namescene;

    //Etat initial
    void Start()
    {
        // Hidden until a flag is raised, at which point Update shows it.
        Menu.SetActive(false);
        SetEtat_Menu = Etat_Menu.start;
    }

    //A chaque frame
    void Update ()
    {
        //Le delai entre chaque déplacement
        if (Timer_Menu > 0)
        {
            // Unscaled time is required because Update sets Time.timeScale to 0 as soon as the
            // panel shows. A scaled delta would then be zero and the cooldown would never end.
            Timer_Menu -= Time.unscaledDeltaTime;
        }

        if (Statics.Defaite || Statics.Victoire)
        {
            Time.timeScale = 0;
            Menu.SetActive(true);
            // Only the first frame of the panel points the arrows at the replay row and leaves the
            // start state.
            if (SetEtat_Menu == Etat_Menu.start)
            {
                SetPosFleche(sousMenu_Menu.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Menu.GetComponent<Get_Encrage>().Encrage_D);
                SetEtat_Menu = Etat_Menu.Menu;
            }

            //si victoire ou défaite
            if (Statics.Victoire)
            {
                // Victoire is checked first, so if both flags are set the text reads Victory.
                txt.text = "Victory";
            }else if (Statics.Defaite)
            {
                txt.text = "Defeat";
            }

            //Naviguation d'input
            if (GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0.2f || GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y > 0.2f || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < -0.2f || GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y < -0.2f)
            {
                // Any vertical push toggles between the two rows, so up and down act alike.
                if (Timer_Menu <= 0)
                {
                    if (SetEtat_Menu == Etat_Menu.Menu)
                    {
                        SetPosFleche(sousMenu_Quit.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Quit.GetComponent<Get_Encrage>().Encrage_D);
                        SetEtat_Menu = Etat_Menu.Quit;
                    }
                    else if (SetEtat_Menu == Etat_Menu.Quit)
                    {
                        SetPosFleche(sousMenu_Menu.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Menu.GetComponent<Get_Encrage>().Encrage_D);
                        SetEtat_Menu = Etat_Menu.Menu;
                    }
                    Timer_Menu = timer;
                }
            }

            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed)
            {
                if (Timer_Menu <= 0)
                {
                    if (SetEtat_Menu == Etat_Menu.Menu)
                    {
                        // Both flags are cleared and time is restored before loading. Statics and
                        // Time.timeScale outlive the scene change, so otherwise the next scene
                        // would start frozen and reopen this panel.
                        Statics.Victoire = false;
                        Statics.Defaite = false;
                        Time.timeScale = 1;
                        SceneManager.LoadScene(namescene);
                    }
                    else if (SetEtat_Menu == Etat_Menu.Quit)
                    {
                        Statics.Victoire = false;
                        Statics.Defaite = false;
                        Time.timeScale = 1;
                        SceneManager.LoadScene("MainMenu");
                    }
                    Timer_Menu = timer;
                }
            }
        }
        
    }

    /// <summary>
    /// Copies the anchor positions onto both arrows, the same placement the main menu uses.
    /// </summary>
    void SetPosFleche(Transform _posG, Transform _posD)
    {
        fleche_gauche.transform.position = _posG.position;
        fleche_droite.transform.position = _posD.position;
    }
}
