/*
 * Fills a UI Image as a cooldown gauge for player one's crossbow attack, or player two's when
 * IsPlayer2 is set. Each frame fillAmount is fActualDelaiAttackArbalete divided by
 * DelaiAttackArbalete; for example, 1.5 of a 3 second delay gives 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class CDCrossbow : MonoBehaviour {
    [SerializeField]
    private GameObject[] Joueurs;
    [SerializeField]
    private bool IsPlayer2;

    private Image image;
    private bool AlreadyDone;
    private ControllerJ1 ContJ1;
    private ControllerJ2 ContJ2;
	// Use this for initialization
	void Start ()
    {
        AlreadyDone = false;
        image = GetComponent<Image>();
        ContJ1 = Joueurs[0].GetComponent<ControllerJ1>();
        // The player two controller is looked up only when two players are assigned, and IsPlayer2
        // depends on that second entry.
        if(Joueurs.Length == 2)
        {
            ContJ2 = Joueurs[1].GetComponent<ControllerJ2>();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(IsPlayer2 == false)
        {
            image.fillAmount = ContJ1.GetComponent<ControllerJ1>().fActualDelaiAttackArbalete / ContJ1.GetComponent<ControllerJ1>().DelaiAttackArbalete;
        }else
        {
            image.fillAmount = ContJ2.GetComponent<ControllerJ2>().fActualDelaiAttackArbalete / ContJ2.GetComponent<ControllerJ2>().DelaiAttackArbalete;
        }
	}
}
