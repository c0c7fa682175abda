/*
 * Toggles an in-game pause menu with either gamepad's Start button and closes it with B, freezing
 * game time while it is open. Start applies the saved brightness and contrast from PlayerPrefs and
 * publishes the instance through the static MenuIG. Update debounces input in two ways: a 0.2
 * second timer counted in unscaled time, and the bloqueMenu latch, which allows one toggle per
 * press. No input is handled once Statics.Victoire or Statics.Defaite is set.
 */
using UnityEngine;
using XInputDotNetPure;
using UnityStandardAssets.ImageEffects;

public class ActiveMenu_IG : MonoBehaviour {
    public GameObject Menu;
    [HideInInspector]
    public bool isActived;
    private bool bloqueMenu;
    [HideInInspector]
    public float timer;

    /// <summary>
    /// Static handle to the running instance, assigned in Start.
    /// </summary>
    public static ActiveMenu_IG MenuIG;

	// Use this for initialization
	void Start () {
        MenuIG = GetComponent<ActiveMenu_IG>();
        bloqueMenu = false;

        // Brightness defaults to 2.5 and contrast to 0 when nothing has been saved.
        // UpdateEnvironment refreshes ambient lighting after the intensity change.
        RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("Brightness", 2.5f);
        DynamicGI.UpdateEnvironment();
        Camera.main.GetComponent<ContrastEnhance>().intensity = PlayerPrefs.GetFloat("Contrast", 0f);
    }
	
	void Update ()
    {
        if (timer > 0)
        {
            // Unscaled time is required because the open menu sets timeScale to 0. Scaled time
            // would freeze this countdown and block closing.
            timer -= Time.unscaledDeltaTime;
        }

        if (!Statics.Victoire && !Statics.Defaite)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Released)
            {
                // The latch clears only when both pads have released Start, so holding Start on
                // either pad cannot toggle the menu repeatedly.
                if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Released && bloqueMenu == true)
                {
                    bloqueMenu = false;
                }
            }

            if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed ||
                GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed)
            {
                if (timer <= 0)
                {
                    if (bloqueMenu != true)
                    {
                        bloqueMenu = true;

                        if (isActived == true)
                        {
                            Menu.SetActive(false);
                            Time.timeScale = 1;
                            isActived = false;
                        }
                        else if (isActived == false)
                        {
                            Menu.SetActive(true);
                            // ResetMenu on the Menu component runs every time the menu opens.
                            Menu.GetComponent<Menu>().ResetMenu();
                            Time.timeScale = 0;
                            isActived = true;
                        }
                    }
                    // The cooldown restarts on every Start press past the timer, even when the
                    // latch blocked the toggle.
                    timer = 0.2f;
                }
            }
            else if (GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed ||
                GamePad.GetState(PlayerIndex.Two).Buttons.B == ButtonState.Pressed)
            {
                // B only closes the menu and does nothing while it is hidden.
                if (timer <= 0 && isActived == true)
                {
                    timer = 0.2f;
                    Menu.SetActive(false);
                    Time.timeScale = 1;
                    isActived = false;
                }
            }
        }
    }
}
