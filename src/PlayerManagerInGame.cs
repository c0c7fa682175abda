/*
 * Recounts the connected joysticks every frame, leaving out empty names. If none is counted or the
 * first slot is empty, it freezes time and shows a reconnect message. When slot 0 has a controller
 * again, it hides the message and sets time back to normal speed. The whole check is skipped while
 * IsMouseActive.MouseActive is true.
 */
using UnityEngine;
using XInputDotNetPure;

public class PlayerManagerInGame : MonoBehaviour
{

    int nbManettes;
    public string[] Manettes;

    bool GamePaused;
    [SerializeField]
    GameObject CanvasBranchementManette;
    [SerializeField]
    UnityEngine.UI.Text TextBranchementManette;

    // Use this for initialization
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
        foreach (string ManetteSeule in Manettes)
        {
            if (ManetteSeule == "")
                nbManettes -= 1;
        }

        if (!IsMouseActive.MouseActive)
        {

            if (!GamePaused)
            {
                if (nbManettes < 1 || Manettes[0] == "")
                {
                    // A time scale of 0 stops time-driven movement. Resuming always sets it to 1,
                    // whatever it was before.
                    Time.timeScale = 0f;
                    TextBranchementManette.text = "Player 1 controller not detected.\nPlease reconnect it.";
                    CanvasBranchementManette.SetActive(true);
                    GamePaused = true;
                }
            }
            if (GamePaused)
            {
                // Both checks are needed. A count of 1 can come from a controller in slot 1 while
                // slot 0 stays empty, and that case keeps the game paused.
                if (nbManettes >= 1 && (Manettes.Length > 0 && Manettes[0] != ""))
                {
                    CanvasBranchementManette.SetActive(false);
                    Time.timeScale = 1f;
                    GamePaused = false;
                }
            }
        }
    }
}
