/*
 * Keeps a list of the "Loot"-tagged objects inside this object's trigger and holds the nearest one
 * as the target. When the A button is pressed, it asks that target's Gestion_Stuff to give the
 * item to player 1 or 2. Start picks the swap-weapon UI object that Get_Item later reads images
 * from. OnTriggerEnter and OnTriggerExit keep the list current. Update debounces the button,
 * re-ranks the items when there are several, and removes and destroys the target once its
 * RemoveListe flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Get_Stuff : MonoBehaviour {

	[Tooltip("Joueur 1 : J1\nJoueur 2 : J2")]
	public string SetJoueur;
	private Transform canvasJ1;
	private Transform canvasJ2;

    private GameObject _swapW;

	private float tempDist;
	private float distanceItem;
	private GameObject TargetItem;
	private GameObject tempGO;
	private bool Bget_Player;
	private float TimerButton;
	private List<GameObject> L_Loot = new List<GameObject>(); //liste d'objet dans le trigger
	private float DelayButton = 0.2f;
    [HideInInspector]
    public bool WhatPlayer = true;

    void Start()
    {
        // Any value other than "J2", including an unset one, falls back to player one's swap UI.
        if (SetJoueur != "J2")
            _swapW = GameObject.Find("UI shared/SwapWeaponsJ1");
        else if (SetJoueur == "J2")
            _swapW = GameObject.Find("UI shared/SwapWeaponsJ2");
    }

	void Update () {
		// Forces an invalid player tag to "J1" every frame, so Get_Item always finds one of its
		// two branches.
		if (!SetJoueur.Equals ("J1") && !SetJoueur.Equals ("J2")) {//si joueur1 et joueur2 sont différent alors Joueur choisi 1
			SetJoueur = "J1";
		}
		// TimerButton counts down to zero and is set to DelayButton (0.2 s) after a pickup, so
		// holding A triggers at most one pickup every 0.2 s.
		if (TimerButton > 0)
			TimerButton -= Time.deltaTime;
		
		// With a single item, the target was already chosen in OnTriggerEnter, so ranking only
		// runs here when there are two or more items.
		if (L_Loot.Count>1)//si plus d'un item dans la liste, on le cherche
			GetDistanceItem ();

        // The pad is chosen by whether a ControllerJ1 sits in the parents, while Get_Item chooses
        // the player number from SetJoueur.
        if (GetComponentInParent<ControllerJ1>() != null)
        {
            // Player one's pad is ignored while the mouse is active.
            if (!IsMouseActive.MouseActive)
            {
                if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.A == XInputDotNetPure.ButtonState.Pressed && TimerButton <= 0)
                {
                    ControllerJ1.ShouldUpdateFX = true;
                    Get_Item(_swapW);
                    TimerButton = DelayButton;
                }
            }
        }
        else
        {
            if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).Buttons.A == XInputDotNetPure.ButtonState.Pressed && TimerButton <= 0)
            {
                ControllerJ2.ShouldUpdateFX = true;
                Get_Item(_swapW);
                TimerButton = DelayButton;
            }
        }
		// Removing the target from the list before GetRemoveList lets the rescan choose the next
		// nearest item, or null if none are left.
		if (TargetItem != null && TargetItem.GetComponent<Gestion_Stuff> ().RemoveListe == true) {//si item ramasser par le joueur
			L_Loot.Remove (TargetItem);
			Destroy (TargetItem);
			GetRemoveList ();
		}
	}

	/// <summary>
	/// Linear scan that keeps the smallest distance. For distances 3, 1, 2 the minimum goes 3 → 1
	/// and the index ends at 1. The strict &lt; keeps the earlier item on a tie.
	/// </summary>
	void GetDistanceItem(){
		int TabIndiceItem = 0;
		if (L_Loot.Count > 0) {//chercher l'item le plus près dans la liste
			// tempDist holds the nearest distance found so far.
			tempDist = Mathf.Infinity;
			for (int i = 0; i <= L_Loot.Count-1; i++) {
				if (L_Loot [i] != null) {
					distanceItem = Vector3.Distance (L_Loot [i].transform.position, transform.position);
				}
				if (distanceItem < tempDist) {
					tempDist = distanceItem;
					TabIndiceItem = i;
				}
			}

			// The old target gets NearInstanciateUI before the switch and loses its UI through
			// Destroy_UI only when a different item became the target.
			if (TargetItem != null) {//instaciate UI of item
				TargetItem.GetComponent<Gestion_Stuff> ().NearInstanciateUI ();
				GameObject previousTarget = TargetItem;
				TargetItem = L_Loot [TabIndiceItem];
				if (previousTarget != TargetItem)//destroy UI of item
					previousTarget.GetComponent<Gestion_Stuff> ().Destroy_UI ();
			} else {
				TargetItem = L_Loot [TabIndiceItem];
			}
		}
	}

	/// <summary>
	/// J1 and J2 are handled the same way, and loot is ignored for any other SetJoueur value.
	/// </summary>
	void OnTriggerEnter(Collider _coll){
		if (_coll.gameObject.tag == "Loot") {
			if (SetJoueur == "J1") {
				L_Loot.Add (_coll.gameObject);
				GetDistanceItem ();
			} else if (SetJoueur == "J2") {
				L_Loot.Add (_coll.gameObject);
				GetDistanceItem ();
			}
		}
	}

	void OnTriggerExit(Collider _coll){
		if (_coll.gameObject.tag == "Loot") {
			L_Loot.Remove (_coll.gameObject);
			GetRemoveList ();
		}
	}

	/// <summary>
	/// Does the same nearest-item scan as GetDistanceItem but leaves item UI alone, and clears the
	/// target when the list is empty.
	/// </summary>
	void GetRemoveList(){//recherche le prochain (Objet le plus près) dans le trigger
		int TabIndiceItem = 0;
		if (L_Loot.Count > 0) {
			tempDist = Mathf.Infinity;
			for (int i = 0; i < L_Loot.Count; i++) {
				if (L_Loot [i] != null)
					distanceItem = Vector3.Distance (L_Loot [i].transform.position, transform.position);
				if (distanceItem < tempDist) {
					tempDist = distanceItem;
					TabIndiceItem = i;
				}
			}
			TargetItem = L_Loot [TabIndiceItem];
		} else {
			TargetItem = null;
		}
	}

	/// <summary>
	/// The player number passed to RecupStuff is 1 or 2 from SetJoueur. The UI image comes from the
	/// item type, Cac or Distance. Any other type does nothing.
	/// </summary>
	void Get_Item(GameObject _swap){
		if (TargetItem != null) {
			if (SetJoueur == "J1") {
				if (TargetItem.GetComponent<Gestion_Stuff> ().ItemIs == Gestion_Stuff.TypeItem.Cac) {
					TargetItem.GetComponent<Gestion_Stuff> ().RecupStuff (1, gameObject, _swap.GetComponent<SwapWeapons>().ImageArmeCac.GetComponent<UnityEngine.UI.Image>(), true);
				} else if (TargetItem.GetComponent<Gestion_Stuff> ().ItemIs == Gestion_Stuff.TypeItem.Distance) {
                    TargetItem.GetComponent<Gestion_Stuff>().RecupStuff(1, gameObject, _swap.GetComponent<SwapWeapons>().ImageArmeDistance.GetComponent<UnityEngine.UI.Image>(), true);
				}

			} else if (SetJoueur == "J2") {
				if (TargetItem.GetComponent<Gestion_Stuff> ().ItemIs == Gestion_Stuff.TypeItem.Cac) {
					TargetItem.GetComponent<Gestion_Stuff> ().RecupStuff (2, gameObject, _swap.GetComponent<SwapWeapons>().ImageArmeCac.GetComponent<UnityEngine.UI.Image>(), true);
				} else if (TargetItem.GetComponent<Gestion_Stuff> ().ItemIs == Gestion_Stuff.TypeItem.Distance) {
                    TargetItem.GetComponent<Gestion_Stuff>().RecupStuff(2, gameObject, _swap.GetComponent<SwapWeapons>().ImageArmeDistance.GetComponent<UnityEngine.UI.Image>(), true);
				}
			}
		}
	}
}
