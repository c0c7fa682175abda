/*
 * Pauses the game and shows a reconnect canvas when too few controllers are connected, and resumes
 * it when they return. Each frame recounts joystick names, leaving out empty entries. One
 * controller is needed when IsMouseActive.MouseActive is true, and two otherwise. GamePaused makes
 * pausing and resuming happen once per change, rather than resetting the text and time scale every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiPlayerManagerInGame : MonoBehaviour
{
    [SerializeField]
    private GameObject CanvasBranchementManette;

    [SerializeField]
    private Text TextBranchementManette;

    private string[] Manettes;
    private int nbManettes;

    private bool GamePaused;

    // Start is called before the first frame update
    void Start()
    {
        Manettes = Input.GetJoystickNames();
        nbManettes = Manettes.Length;
        GamePaused = false;
    }

    // Update is called once per frame
    void Update()
    {
        Manettes = Input.GetJoystickNames();
        nbManettes = Manettes.Length;
        // Input.GetJoystickNames can keep empty strings for unplugged slots. For example, {"Pad",
        // ""} gives a length of 2 but a count of 1.
        foreach (string Manette in Manettes)
        {
            if(Manette == string.Empty)
            {
                nbManettes--;
            }
        }

        // In mouse mode player 1 needs no controller, so a single pad is enough.
        if(IsMouseActive.MouseActive == true)
        {
            if (GamePaused == false && nbManettes < 1)
            {
                // A timeScale of 0 halts physics and every motion scaled by Time.deltaTime while
                // the canvas is up.
                Time.timeScale = 0;
                TextBranchementManette.text = "Player 2 controller not detected.\nPlease reconnect it.";
                CanvasBranchementManette.SetActive(true);
                GamePaused = true;
            }

            if (GamePaused == true && nbManettes >= 1)
            {
                CanvasBranchementManette.SetActive(false);
                Time.timeScale = 1;
                GamePaused = false;
            }
        }
        else
        {
            if (GamePaused == false && nbManettes < 2)
            {
                Time.timeScale = 0;
                TextBranchementManette.text = "Some player controllers are not detected.\nPlease reconnect them.";
                CanvasBranchementManette.SetActive(true);
                GamePaused = true;
            }

            if(GamePaused)
            {
                // && binds tighter than ||, so the second test needs the first two slots both
                // named, as in {"A", "B"}.
                if (nbManettes >= 2 || Manettes.Length >= 2 && Manettes[0] != string.Empty && Manettes[1] != string.Empty)
                {
                    CanvasBranchementManette.SetActive(false);
                    Time.timeScale = 1;
                    GamePaused = false;
                }
            }
        }
    }
}
