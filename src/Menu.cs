/*
 * Drives a gamepad menu that serves either as the main menu or as an in-game pause menu, run as a
 * state machine held in SetEtat_Menu. Each frame, Update moves the two selection arrows onto the
 * anchors of the entry for the current state. GetJoystick and GetButton then read the left stick
 * and the A and B buttons of the first two XInput pads, and the input cooldown ticks down last.
 * Confirming an entry swaps which panels are active and moves the state into a sub-menu, and B
 * brings the state back to the parent entry. Slider values live both in Statics and on the
 * on-screen scrollbars.
 */
using XInputDotNetPure;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start stores this component in the static getMenu, so any script can reach the running instance.
/// SetType_Menu, chosen in the Inspector, decides whether Play and Credits open sub-menus or resume
/// and leave the game.
/// </summary>
public class Menu : MonoBehaviour
{
    //Définition du type de Game
    public enum Type_Game
    {
        Solo,
        Coop
    }

    public Type_Game SetType_Game;

    //Définition du type de Menu
    public enum Type_Menu
    {
        Principal,
        InGame
    }

    /// <summary>
    /// Principal also loads saved settings in Start and drives the skeleton preview. InGame makes
    /// Play resume play and makes Credits load the MainMenu scene.
    /// </summary>
    public Type_Menu SetType_Menu;

    //Différents éta du Menu
    public enum Etat_Menu
    {
        Play,
        Settings,
        Credits,
        Quit,
        Play_1,
        Play_2,
        Settings_1,
        Settings_2,
        Settings_3,
        Settings_4,
        Settings_5,
        Credits_1
    }

    /// <summary>
    /// Hidden from the Inspector because Start always overwrites it with Play. The first four
    /// values are the top-level entries. Play_1/Play_2, Settings_1 to Settings_5 and Credits_1 are
    /// rows inside an open sub-menu, and B maps each group back to its parent entry.
    /// </summary>
    [HideInInspector]
    public Etat_Menu SetEtat_Menu;

    //Camera
    [Header("Camera")]
    public Camera _cam;

    //Objets pour les flêches de selections
    [Header("Flêches de selection")]
    public GameObject fleche_gauche;
    public GameObject fleche_droite;

    //Les menus principaux
    [Header("Menu principaux")]
    public GameObject Menu_Play;
    public GameObject Menu_Settings;
    public GameObject Menu_Credits;
    public GameObject Menu_Quit;

    //Les barres mode IG
    [Header("Barre intermediaire")]
    public GameObject Inter_Barre1;
    /// <summary>
    /// Inter_Barre1, 2 and 3 stay visible with Play, Settings and Credits respectively when that
    /// entry's sub-menu is open, and all three show on the top-level layout.
    /// </summary>
    public GameObject Inter_Barre2;
    public GameObject Inter_Barre3;

    //Les sous Menu play
    [Header("Sous menu play")]
    public GameObject SousMenu_Play;
    /// <summary>
    /// Both rows need a Get_Encrage for the arrows. Confirming Play_1 loads LoadSceneSolo and
    /// confirming Play_2 loads LoadSceneCoop.
    /// </summary>
    public GameObject sousMenu_Play_1;
    public GameObject sousMenu_Play_2;

    //Les sous Menu setting
    [Header("Sous menu settings")]
    public GameObject SousMenu_Settings;
    /// <summary>
    /// Each row needs Get_Scrollbar and Get_Encrage components. Rows 1 to 3 show general, music and
    /// sound volume, 4 shows brightness and 5 shows contrast, in the order Start seeds them from
    /// Statics.
    /// </summary>
    public GameObject sousMenu_Settings_1;
    public GameObject sousMenu_Settings_2;
    public GameObject sousMenu_Settings_3;
    public GameObject sousMenu_Settings_4;
    public GameObject sousMenu_Settings_5;

    //Les sous Menu credits (inutile)
    [Header("Sous menu credit")]
    public GameObject SousMenu_Credit;
    /// <summary>
    /// Credits_1 has no up or down move, so the arrows stay on this row until B is pressed.
    /// </summary>
    public GameObject sousMenu_Credit_1;

    //Sons et delai entre mouvements de menu
    public AudioClip SoundMovement;
    public AudioClip SoundValidate;
    /// <summary>
    /// Input cooldown in seconds, shared by the stick and the buttons. Input is accepted only while
    /// it is at or below zero, and each accepted input sets it to timer (0.2).
    /// </summary>
    private float Timer_Menu;

    /// <summary>
    /// Fetched only when the menu is Principal. Update uses it only in the Play_1 and Play_2
    /// states, which are entered only from the Principal branch of GetButton.
    /// </summary>
    private Spawn_Skeleton _skeleton;

    //Le script du menu en lui meme
    public static Menu getMenu;

    //Etat par défaut du menu
    void Start ()
    {
        //On récupère la source audio
        getMenu = GetComponent<Menu>();
        // The move and validate sounds play through an AudioSource on the parent of the main
        // camera. The scene's main camera must therefore have a parent carrying one, because every
        // SourceCamera call below depends on this lookup.
        SourceCamera = Camera.main.transform.parent.GetComponent<AudioSource>();

        //Si on est sur le menu principal
        if (SetType_Menu == Type_Menu.Principal)
        {
            _skeleton = GetComponent<Spawn_Skeleton>();
            // Uses the same argument that Update passes while Play_1 is selected.
            _skeleton.Set_Skeleton(1);
            //Getpref
            float newLuminosity = 2.5f;
            // The saved brightness (default 2.5) sets the ambient intensity directly.
            // Statics.Luminosite keeps that value divided by 5 to fit the scrollbar's 0 to 1
            // range, so 2.5 becomes 0.5.
            newLuminosity = PlayerPrefs.GetFloat("Brightness", 2.5f);
            RenderSettings.ambientIntensity = newLuminosity;
            Statics.Luminosite = newLuminosity;
            Statics.Luminosite /= 5;
            // Needed after changing ambientIntensity, so that the environment lighting is
            // recomputed with the new value.
            DynamicGI.UpdateEnvironment();
            // The saved contrast (default 0) goes straight to the ContrastEnhance effect on the
            // main camera. Statics.Contraste stores it as value / 2 + 0.25, so 0 maps to 0.25 and
            // 1 maps to 0.75.
            float newContrast = PlayerPrefs.GetFloat("Contrast", 0);
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ContrastEnhance>().intensity = newContrast;
            Statics.Contraste = newContrast;
            Statics.Contraste = (Statics.Contraste / 2) + 0.25f;
            // Volumes are read only on the main menu. An InGame menu uses whatever Statics already
            // holds.
            Statics.VolumeGeneral = PlayerPrefs.GetFloat("VolGeneral", 0.5f);
            Statics.VolumeMusique = PlayerPrefs.GetFloat("VolMusique", 1);
            Statics.VolumeSound = PlayerPrefs.GetFloat("VolSound", 1);
        }

        //On met les sliders a la bonne position
        sousMenu_Settings_1.GetComponent<Get_Scrollbar>().SetValue_Scrollbar(Statics.VolumeGeneral);
        sousMenu_Settings_2.GetComponent<Get_Scrollbar>().SetValue_Scrollbar(Statics.VolumeMusique);
        sousMenu_Settings_3.GetComponent<Get_Scrollbar>().SetValue_Scrollbar(Statics.VolumeSound);
        sousMenu_Settings_4.GetComponent<Get_Scrollbar>().SetValue_Scrollbar(Statics.Luminosite);
        sousMenu_Settings_5.GetComponent<Get_Scrollbar>().SetValue_Scrollbar(Statics.Contraste);



        //On désactive les sous menus
        Menu_Play.SetActive(true);
        SousMenu_Play.SetActive(false);
        Inter_Barre1.SetActive(true);
        Menu_Settings.SetActive(true);
        SousMenu_Settings.SetActive(false);
        Inter_Barre2.SetActive(true);
        Menu_Credits.SetActive(true);
        SousMenu_Credit.SetActive(false);
        Inter_Barre3.SetActive(true);
        Menu_Quit.SetActive(true);

        //On set l'état par défaut sur Play
        SetEtat_Menu = Menu.Etat_Menu.Play;
        SetPosFleche(Menu_Play.GetComponent<Get_Encrage>().Encrage_G, Menu_Play.GetComponent<Get_Encrage>().Encrage_D);
    }

    //A chaque frame
    void Update ()
    {
        //On vérifie l'état du menu
        switch (SetEtat_Menu)
        {
            //On met les flêches sur l'état du menu 
            case Etat_Menu.Play:
                // Arrows are repositioned every frame rather than only when the state changes, so
                // they follow the anchors even if the anchors move.
                SetPosFleche(Menu_Play.GetComponent<Get_Encrage>().Encrage_G, Menu_Play.GetComponent<Get_Encrage>().Encrage_D);
                break;

            case Etat_Menu.Settings:
                SetPosFleche(Menu_Settings.GetComponent<Get_Encrage>().Encrage_G, Menu_Settings.GetComponent<Get_Encrage>().Encrage_D);
                break;

            case Etat_Menu.Credits:
                SetPosFleche(Menu_Credits.GetComponent<Get_Encrage>().Encrage_G, Menu_Credits.GetComponent<Get_Encrage>().Encrage_D);
                break;

            case Etat_Menu.Quit:
                SetPosFleche(Menu_Quit.GetComponent<Get_Encrage>().Encrage_G, Menu_Quit.GetComponent<Get_Encrage>().Encrage_D);
                break;

            case Etat_Menu.Play_1:
                SetPosFleche(sousMenu_Play_1.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Play_1.GetComponent<Get_Encrage>().Encrage_D);
                // While a play row is selected, the skeleton preview is set every frame: 1 for
                // Play_1 and 2 for Play_2.
                _skeleton.Set_Skeleton(1);
                break;

            case Etat_Menu.Play_2:
                SetPosFleche(sousMenu_Play_2.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Play_2.GetComponent<Get_Encrage>().Encrage_D);
                _skeleton.Set_Skeleton(2);
                break;

            case Etat_Menu.Settings_1:
                SetPosFleche(sousMenu_Settings_1.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Settings_1.GetComponent<Get_Encrage>().Encrage_D);
                break;

            case Etat_Menu.Settings_2:
                SetPosFleche(sousMenu_Settings_2.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Settings_2.GetComponent<Get_Encrage>().Encrage_D);
                break;

            case Etat_Menu.Settings_3:
                SetPosFleche(sousMenu_Settings_3.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Settings_3.GetComponent<Get_Encrage>().Encrage_D);
                break;
                
            case Etat_Menu.Settings_4:
                SetPosFleche(sousMenu_Settings_4.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Settings_4.GetComponent<Get_Encrage>().Encrage_D);
                // For brightness and contrast, Statics is copied back onto the scrollbar every
                // frame, so the Statics value decides what the bar shows. The three volume rows
                // are not refreshed this way.
                sousMenu_Settings_4.GetComponent<Get_Scrollbar>().SetValue_Scrollbar(Statics.Luminosite);
                break;

            case Etat_Menu.Settings_5:
                SetPosFleche(sousMenu_Settings_5.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Settings_5.GetComponent<Get_Encrage>().Encrage_D);
                sousMenu_Settings_5.GetComponent<Get_Scrollbar>().SetValue_Scrollbar(Statics.Contraste);
                break;

            case Etat_Menu.Credits_1:
                SetPosFleche(sousMenu_Credit_1.GetComponent<Get_Encrage>().Encrage_G, sousMenu_Credit_1.GetComponent<Get_Encrage>().Encrage_D);
                break;
        }

        //On appel Get_Joytick
        GetJoystick();

        //On appel Get_Button
        GetButton();

        //Le delai entre chaque déplacement
        if (Timer_Menu > 0)
        {
            // Unscaled time keeps the cooldown running even while Time.timeScale is 0, so menu
            // input is not locked when the game is frozen.
            Timer_Menu -= Time.unscaledDeltaTime;
        }
    }

    //Le déplacement dans les menus
    private float timer = 0.2f;
    /// <summary>
    /// Each direction is tested in turn against either pad. The first accepted push sets
    /// Timer_Menu, so later checks in the same frame are skipped, and so is GetButton right after.
    /// Vertical pushes past 0.2 change rows, while horizontal pushes must pass 0.5 to change a
    /// slider.
    /// </summary>
    void GetJoystick()
    {
        //Déplacement vers le haut
        if ((GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0.2f) || (GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y > 0.2f))
        {
            //On véridie que le timer est à 0
            if (Timer_Menu <= 0)
            {
                //On active les sons
                SourceCamera.clip = SoundMovement;
                // The move sound plays whenever a push is accepted, even in states where nothing
                // changes, such as Credits_1.
                SourceCamera.Play();
                //On vérifie l'état du menu, et on passe au suivant
                if (SetEtat_Menu == Menu.Etat_Menu.Play)
                {
                    // Up wraps the top-level list: Play goes to Quit, and every other entry goes
                    // to the one above it.
                    SetEtat_Menu = Menu.Etat_Menu.Quit;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Play;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Credits)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Quit)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Credits;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Play_1)
                {
                    // With only two play rows, up and down both toggle between Play_1 and Play_2.
                    SetEtat_Menu = Menu.Etat_Menu.Play_2;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Play_2)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Play_1;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_1)
                {
                    // The settings rows wrap the same way: up from Settings_1 goes to Settings_5.
                    SetEtat_Menu = Menu.Etat_Menu.Settings_5;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_2)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_1;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_3)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_2;
                }
                else if(SetEtat_Menu == Menu.Etat_Menu.Settings_4)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_3;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_5)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_4;
                }
                // Set even when the state has no up move, so any accepted push starts the 0.2 s
                // cooldown.
                Timer_Menu = timer;
            }
        }
        //Déplacement vers le bas
        if ((GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < -0.2f) || (GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y < -0.2f))
        {
            //On véridie que le timer est à 0
            if (Timer_Menu <= 0)
            {
                //On active les sons
                SourceCamera.clip = SoundMovement;
                SourceCamera.Play();
                //On vérifie l'état du menu, et on passe au suivant
                if (SetEtat_Menu == Menu.Etat_Menu.Play)
                {
                    // Down walks Play, Settings, Credits and Quit, then wraps back to Play. The
                    // settings rows run from 1 to 5 and then back to 1.
                    SetEtat_Menu = Menu.Etat_Menu.Settings;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Credits;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Credits)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Quit;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Quit)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Play;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Play_1)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Play_2;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Play_2)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Play_1;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_1)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_2;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_2)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_3;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_3)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_4;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_4)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_5;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_5)
                {
                    SetEtat_Menu = Menu.Etat_Menu.Settings_1;
                }
                Timer_Menu = timer;
            }
        }

        //déplacement vers la droite
        if ((GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0.5f) || (GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X > 0.5f))
        {
            //On véridie que le timer est à 0
            if (Timer_Menu <= 0)
            {
                //On active les sons
                SourceCamera.clip = SoundMovement;
                // A right push on a row that is not a setting still plays the sound and starts the
                // cooldown, but changes nothing.
                SourceCamera.Play();
                //Si on est sur un setting, on le fait augmenter
                if (SetEtat_Menu == Menu.Etat_Menu.Settings_1 && sousMenu_Settings_1.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() < 1)
                {
                    // Steps are 0.1, taken only while the bar reads below 1. The three volume rows
                    // change only the scrollbar value, and nothing in this method writes that
                    // value back to Statics.
                    sousMenu_Settings_1.GetComponent<Get_Scrollbar>()._scrollbar.value += 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_2 && sousMenu_Settings_2.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() < 1)
                {
                    sousMenu_Settings_2.GetComponent<Get_Scrollbar>()._scrollbar.value += 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_3 && sousMenu_Settings_3.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() < 1)
                {
                    sousMenu_Settings_3.GetComponent<Get_Scrollbar>()._scrollbar.value += 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_4 && sousMenu_Settings_4.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() < 1) /** IMPLEMENTATION LUMINISTÉ**/
                {
                    // Brightness and contrast also move Statics by the same 0.1. Update then
                    // copies Statics onto their scrollbars each frame, so the two stay in step.
                    Statics.Luminosite += 0.1f;
                    sousMenu_Settings_4.GetComponent<Get_Scrollbar>()._scrollbar.value += 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_5 && sousMenu_Settings_5.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() < 1) /** IMPLEMENTATION CONTRASTE**/
                {
                    Statics.Contraste += 0.1f;
                    sousMenu_Settings_5.GetComponent<Get_Scrollbar>()._scrollbar.value += 0.1f;
                }
                Timer_Menu = timer;
            }
        }
        //déplacement vers la gauche
        if ((GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < -0.5f) || (GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X < -0.5f))
        {
            //On véridie que le timer est à 0
            if (Timer_Menu <= 0)
            {
                //On active les sons
                SourceCamera.clip = SoundMovement;
                SourceCamera.Play();
                //Si on est sur un setting, on le fait baisser
                if (SetEtat_Menu == Menu.Etat_Menu.Settings_1 && sousMenu_Settings_1.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() > 0)
                {
                    // Mirror of the right push: the bar moves down by 0.1, only while it reads
                    // above 0.
                    sousMenu_Settings_1.GetComponent<Get_Scrollbar>()._scrollbar.value -= 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_2 && sousMenu_Settings_2.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() > 0)
                {
                    sousMenu_Settings_2.GetComponent<Get_Scrollbar>()._scrollbar.value -= 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_3 && sousMenu_Settings_3.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() > 0)
                {
                    sousMenu_Settings_3.GetComponent<Get_Scrollbar>()._scrollbar.value -= 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_4 && sousMenu_Settings_4.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() > 0)
                {
                    // Statics.Luminosite drops together with its bar, as with the right push.
                    Statics.Luminosite -= 0.1f;/** IMPLEMENTATION LUMINISTÉ**/
                    sousMenu_Settings_4.GetComponent<Get_Scrollbar>()._scrollbar.value -= 0.1f;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings_5 && sousMenu_Settings_5.GetComponent<Get_Scrollbar>().GetValue_Scrollbar() > 0)
                {
                    Statics.Contraste -= 0.1f; /** IMPLEMENTATION CONTRASTE**/
                    sousMenu_Settings_5.GetComponent<Get_Scrollbar>()._scrollbar.value -= 0.1f;
                }

                Timer_Menu = timer;
            }
        }
    }

    //Les input buttons
    void GetButton()
    {
        //Le boutton X
        if ((GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed) || (GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed))
        {
            //On véridie que le timer est à 0
            if (Timer_Menu <= 0)
            {
                //Si on est sur le menu principal
                if (SetEtat_Menu == Menu.Etat_Menu.Play)
                {
                    //s'il s'agit d'un Menu principal
                    if (SetType_Menu == Type_Menu.Principal)
                    {
                        //On active les sons
                        SourceCamera.clip = SoundMovement;
                        SourceCamera.Play();
                        //On affiche les bons menus
                        Menu_Play.SetActive(true);
                        // Only the Play column stays visible, along with its sub-menu and
                        // separator, and the cursor lands on the solo row.
                        SousMenu_Play.SetActive(true);
                        Inter_Barre1.SetActive(true);
                        Menu_Settings.SetActive(false);
                        SousMenu_Settings.SetActive(false);
                        Inter_Barre2.SetActive(false);
                        Menu_Credits.SetActive(false);
                        SousMenu_Credit.SetActive(false);
                        Inter_Barre3.SetActive(false);
                        Menu_Quit.SetActive(false);
                        SetEtat_Menu = Menu.Etat_Menu.Play_1;
                    }
                    //Sinon (Donc un menu en jeu)
                    else if(SetType_Menu == Type_Menu.InGame)
                    {
                        //On active les sons
                        SourceCamera.clip = SoundValidate;
                        // In a pause menu, Play means resume. The time scale goes back to 1, the
                        // ActiveMenu_IG flag is cleared, and this menu's object is disabled, which
                        // also stops its Update.
                        SourceCamera.Play();
                        //On relance l'ingame, Résume
                        Time.timeScale = 1;
                        ActiveMenu_IG.MenuIG.isActived = false;
                        this.gameObject.SetActive(false);
                    }
                }
                //Sinon Si on est sur le menu réglages
                else if (SetEtat_Menu == Menu.Etat_Menu.Settings)
                {
                    //On active les sons
                    SourceCamera.clip = SoundMovement;
                    SourceCamera.Play();
                    //On affiche les bons menus
                    Menu_Play.SetActive(false);
                    SousMenu_Play.SetActive(false);
                    Inter_Barre1.SetActive(false);
                    Menu_Settings.SetActive(true);
                    // Settings opens the same way for both menu types and lands on the first
                    // volume row.
                    SousMenu_Settings.SetActive(true);
                    Inter_Barre2.SetActive(true);
                    Menu_Credits.SetActive(false);
                    SousMenu_Credit.SetActive(false);
                    Inter_Barre3.SetActive(false);
                    Menu_Quit.SetActive(false);
                    SetEtat_Menu = Menu.Etat_Menu.Settings_1;
                }
                //Sinon Si on est sur le menu credit
                else if (SetEtat_Menu == Menu.Etat_Menu.Credits)
                {
                    //S'il s'agit d'un menu principal
                    if (SetType_Menu == Type_Menu.Principal)
                    {
                        //On active les sons
                        SourceCamera.clip = SoundValidate;
                        SourceCamera.Play();
                        //On affiche les bons menu
                        Menu_Play.SetActive(false);
                        SousMenu_Play.SetActive(false);
                        Inter_Barre1.SetActive(false);
                        Menu_Settings.SetActive(false);
                        SousMenu_Settings.SetActive(false);
                        Inter_Barre2.SetActive(false);
                        Menu_Credits.SetActive(true);
                        // Credits_1 is the only row in the credits panel, so the cursor stays on
                        // it until B is pressed.
                        SousMenu_Credit.SetActive(true);
                        Inter_Barre3.SetActive(true);
                        Menu_Quit.SetActive(false);
                        SetEtat_Menu = Menu.Etat_Menu.Credits_1;
                    }
                    //Sinon (on est un menu en jeu
                    else if (SetType_Menu == Type_Menu.InGame)
                    {
                        //on active les sons
                        SourceCamera.clip = SoundValidate;
                        SourceCamera.Play();
                        //On retourne au menu principal
                        Time.timeScale = 1;
                        // Time.timeScale is global and carries over a scene load, so it is reset
                        // to 1 first. In a pause menu, the Credits entry leaves to the MainMenu
                        // scene.
                        SceneManager.LoadScene("MainMenu");
                    }
                }
                //Sinon Si on est sur le menu PLAY_1
                else if (SetEtat_Menu == Menu.Etat_Menu.Play_1)
                {
                    //on active les sons
                    SourceCamera.clip = SoundValidate;
                    // The validate sound starts just before the scene switch. LoadScene then
                    // replaces the scene holding this menu.
                    SourceCamera.Play();
                    //On lance le jeu en solo
                    SceneManager.LoadScene("LoadSceneSolo");
                }
                //Sinon si on est sur le menu PLAY_2
                else if (SetEtat_Menu == Menu.Etat_Menu.Play_2)
                {
                    //on active les sons
                    SourceCamera.clip = SoundValidate;
                    SourceCamera.Play();
                    //On lance le jeu en coop
                    SceneManager.LoadScene("LoadSceneCoop");
                }
                //Sinon si on est sur le menu Quit
                else if (SetEtat_Menu == Menu.Etat_Menu.Quit)
                {
                    //On ferme le jeu
                    Application.Quit();
                }
                // Also set after Application.Quit, which does nothing in the editor. This way a
                // held A is not acted on again every frame.
                Timer_Menu = timer;
            }
        }
        //Le boutton B
        if ((GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed) || (GamePad.GetState(PlayerIndex.Two).Buttons.B == ButtonState.Pressed))
        {
            //On véridie que le timer est à 0
            if (Timer_Menu <= 0)
            {
                //on vérifie l'état du menu
                if ((SetEtat_Menu == Menu.Etat_Menu.Play_1) || (SetEtat_Menu == Menu.Etat_Menu.Play_2))
                {
                    //On active les sons
                    SourceCamera.clip = SoundMovement;
                    SourceCamera.Play();
                    //On retourne au main menu
                    Menu_Play.SetActive(true);
                    SousMenu_Play.SetActive(false);
                    Inter_Barre1.SetActive(true);
                    Menu_Settings.SetActive(true);
                    SousMenu_Settings.SetActive(false);
                    Inter_Barre2.SetActive(true);
                    Menu_Credits.SetActive(true);
                    SousMenu_Credit.SetActive(false);
                    Inter_Barre3.SetActive(true);
                    Menu_Quit.SetActive(true);
                    // B always returns the cursor to the parent entry of the sub-menu being
                    // closed, here Play.
                    SetEtat_Menu = Menu.Etat_Menu.Play;
                }
                else if ((SetEtat_Menu == Menu.Etat_Menu.Settings_1) || (SetEtat_Menu == Menu.Etat_Menu.Settings_2) || (SetEtat_Menu == Menu.Etat_Menu.Settings_3) || (SetEtat_Menu == Menu.Etat_Menu.Settings_4) || (SetEtat_Menu == Menu.Etat_Menu.Settings_5))
                {
                    //On active les sons
                    SourceCamera.clip = SoundMovement;
                    SourceCamera.Play();
                    //On retourne au main menu
                    Menu_Play.SetActive(true);
                    SousMenu_Play.SetActive(false);
                    Inter_Barre1.SetActive(true);
                    Menu_Settings.SetActive(true);
                    SousMenu_Settings.SetActive(false);
                    Inter_Barre2.SetActive(true);
                    Menu_Credits.SetActive(true);
                    SousMenu_Credit.SetActive(false);
                    Inter_Barre3.SetActive(true);
                    Menu_Quit.SetActive(true);
                    // Leaving any settings row puts the cursor back on Settings, whichever of the
                    // five rows was selected.
                    SetEtat_Menu = Menu.Etat_Menu.Settings;
                }
                else if (SetEtat_Menu == Menu.Etat_Menu.Credits_1)
                {
                    //On active les sons
                    SourceCamera.clip = SoundMovement;
                    SourceCamera.Play();
                    //On retourne au main menu
                    Menu_Play.SetActive(true);
                    SousMenu_Play.SetActive(false);
                    Inter_Barre1.SetActive(true);
                    Menu_Settings.SetActive(true);
                    SousMenu_Settings.SetActive(false);
                    Inter_Barre2.SetActive(true);
                    Menu_Credits.SetActive(true);
                    SousMenu_Credit.SetActive(false);
                    Inter_Barre3.SetActive(true);
                    Menu_Quit.SetActive(true);
                    SetEtat_Menu = Menu.Etat_Menu.Credits;
                }
                // B pressed with no sub-menu open does nothing except start the cooldown.
                Timer_Menu = timer;
            }
        }
    }

    //SetPosFleche
    void SetPosFleche (Transform _posG, Transform _posD)
    {
        // Copies the world positions of the two anchor transforms onto the arrows. The anchors
        // come from each entry's Get_Encrage, so every selectable entry needs one.
        fleche_gauche.transform.position = _posG.position;
        fleche_droite.transform.position = _posD.position;
    }

    //Reset le Menu à l'état par défaut
    public void ResetMenu ()
    {
        // Public way to put the menu back to the top-level layout with Play selected, the same
        // state Start leaves it in. It does not reload settings or refresh the scrollbars.
        Menu_Play.SetActive(true);
        SousMenu_Play.SetActive(false);
        Inter_Barre1.SetActive(true);
        Menu_Settings.SetActive(true);
        SousMenu_Settings.SetActive(false);
        Inter_Barre2.SetActive(true);
        Menu_Credits.SetActive(true);
        SousMenu_Credit.SetActive(false);
        Inter_Barre3.SetActive(true);
        Menu_Quit.SetActive(true);

        SetEtat_Menu = Menu.Etat_Menu.Play;
        SetPosFleche(Menu_Play.GetComponent<Get_Encrage>().Encrage_G, Menu_Play.GetComponent<Get_Encrage>().Encrage_D);
    }

    //La gestion du son
    AudioSource SourceCamera;
}
