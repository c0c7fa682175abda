/*
 * Switches a player's weapon between melee (Cac) and ranged (Distance). Player one swaps with
 * LeftShoulder, or Space while the mouse is active, and player two swaps with LeftShoulder. Pad
 * swaps are refused while the animator's "Attack" bool is true. Each swap exchanges the two icons'
 * sprites and sets the animator's "Crossbow" bool. Swaps are spaced at least DelaySwap (0.2 s)
 * apart. Every frame, the switch at the end copies the current state into PlayerManager's hand
 * flags, the weapon objects' active states and the icon scales. The state starts at Cac.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapWeapons : MonoBehaviour {

	[SerializeField]
	public GameObject Img_Cac, Img_Distance;
	[SerializeField]
	public GameObject ImageArmeCac, ImageArmeDistance;
	[Tooltip("Joueur 1 : J1\nJoueur 2 : J2")]
	public string SetPlayer;
	float TimerSwap;
	float DelaySwap = 0.2f;
	Etat_Swap SetEtat_Swap;
    [SerializeField]
    private Sprite Fondnoir;
    [SerializeField]
    private Sprite FondBleu;

    void Start()
    {
        SetEtat_Swap = Etat_Swap.Cac;
    }

	void Update () {
		// Resets an invalid player tag to "J1", so one of the two branches below always runs.
		if (SetPlayer != "J1" && SetPlayer != "J2") {//si joueur1 et joueur2 sont différent alors Joueur choisi 1
			SetPlayer = "J1";
		}
		// Counts down the debounce; it is set to DelaySwap after each swap.
		if (TimerSwap > 0)
			TimerSwap -= Time.deltaTime;


		if (SetPlayer == "J1") {

            // With the mouse active, player one swaps with Space instead of the pad.
            if (!IsMouseActive.MouseActive)
            {
                if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.LeftShoulder == XInputDotNetPure.ButtonState.Pressed && TimerSwap <= 0 && ControllerJ1.m_aanime.GetBool("Attack") ==false)
                {

                    // The selected weapon's icon gets FondBleu and the other gets Fondnoir, so
                    // going from Cac to Distance turns the melee icon dark.
                    if (SetEtat_Swap == Etat_Swap.Cac)
                    {
                        Img_Cac.GetComponent<UnityEngine.UI.Image>().sprite =Fondnoir;

                        Img_Distance.GetComponent<UnityEngine.UI.Image>().sprite = FondBleu;
                        ControllerJ1.m_aanime.SetBool("Crossbow", true);
                        SetEtat_Swap = Etat_Swap.Distance;
                    }
                    else
                    {
                        Img_Cac.GetComponent<UnityEngine.UI.Image>().sprite = FondBleu;
                        Img_Distance.GetComponent<UnityEngine.UI.Image>().sprite = Fondnoir;
                        ControllerJ1.m_aanime.SetBool("Crossbow", false);
                        SetEtat_Swap = Etat_Swap.Cac;
                    }
                    TimerSwap = DelaySwap;
                }
            }
            else if(Input.GetKeyDown(KeyCode.Space) && TimerSwap <= 0){
                if (SetEtat_Swap == Etat_Swap.Cac)
                {
                    Img_Cac.GetComponent<UnityEngine.UI.Image>().sprite = Fondnoir;
                    Img_Distance.GetComponent<UnityEngine.UI.Image>().sprite = FondBleu;
                    ControllerJ1.m_aanime.SetBool("Crossbow", true);
                    SetEtat_Swap = Etat_Swap.Distance;
                }
                else
                {
                    Img_Cac.GetComponent<UnityEngine.UI.Image>().sprite = FondBleu;
                    Img_Distance.GetComponent<UnityEngine.UI.Image>().sprite = Fondnoir;
                    ControllerJ1.m_aanime.SetBool("Crossbow", false);
                    SetEtat_Swap = Etat_Swap.Cac;
                }
                TimerSwap = DelaySwap;}
        } else if (SetPlayer == "J2") {
			// Player two has no keyboard path and always reads pad two.
			if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).Buttons.LeftShoulder == XInputDotNetPure.ButtonState.Pressed && TimerSwap <= 0 && ControllerJ2.m_aanime.GetBool("Attack") == false){

				if (SetEtat_Swap == Etat_Swap.Cac) {
                    Img_Cac.GetComponent<UnityEngine.UI.Image>().sprite = Fondnoir;

                    Img_Distance.GetComponent<UnityEngine.UI.Image>().sprite = FondBleu;
                    ControllerJ2.m_aanime.SetBool("Crossbow", true);
                    SetEtat_Swap = Etat_Swap.Distance;
				} else {
                    Img_Cac.GetComponent<UnityEngine.UI.Image>().sprite = FondBleu;
                    Img_Distance.GetComponent<UnityEngine.UI.Image>().sprite = Fondnoir;
                    ControllerJ2.m_aanime.SetBool("Crossbow", false);
                    SetEtat_Swap = Etat_Swap.Cac;
				}
				TimerSwap = DelaySwap;
			}
		}


		// Applied every frame rather than only on a swap, so these flags and objects keep matching
		// SetEtat_Swap even if something else changes them.
		switch (SetEtat_Swap) {
			case Etat_Swap.Cac:
				if (SetPlayer == "J1") {
                    PlayerManager.Player1.SwordInHand = true;
                    PlayerManager.Player1.BowInHand = false;
                    ControllerJ1.m_stgEpee.SetActive(true);
                    ControllerJ1.m_stgCrossbow.SetActive(false);
                }
				else if (SetPlayer == "J2") {
                    PlayerManager.Player2.SwordInHand = true;
                    PlayerManager.Player2.BowInHand = false;
                    ControllerJ2.m_stgEpee.SetActive(true);
                    ControllerJ2.m_stgCrossbow.SetActive(false);
                }
                    // The selected icon is drawn at 0.8 scale and the other at 0.4.
                    Img_Cac.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f,0.8f,1);
					Img_Distance.GetComponent<RectTransform>().transform.localScale = new Vector3(0.4f,0.4f,1);
				break;
			case Etat_Swap.Distance:
				if (SetPlayer == "J1") {
                    PlayerManager.Player1.SwordInHand = false;
                    PlayerManager.Player1.BowInHand = true;
                    ControllerJ1.m_stgEpee.SetActive(false);
                    ControllerJ1.m_stgCrossbow.SetActive(true);
                }
				else if (SetPlayer == "J2") {
                    PlayerManager.Player2.SwordInHand = false;
                    PlayerManager.Player2.BowInHand = true;
                    ControllerJ2.m_stgEpee.SetActive(false);
                    ControllerJ2.m_stgCrossbow.SetActive(true);
                }
                    Img_Cac.GetComponent<RectTransform>().transform.localScale = new Vector3(0.4f,0.4f,1);
					Img_Distance.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f,0.8f,1);
				
				break;
		}
	}

	/// <summary>
	/// The two weapon states, toggled in turn.
	/// </summary>
	enum Etat_Swap{
		Cac,
		Distance
	}
}
