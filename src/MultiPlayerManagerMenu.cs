using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Enables the solo play button when at least one pad is connected and the coop button when at
/// least nbManettesMin pads are connected.
/// </summary>
public class MultiPlayerManagerMenu : MonoBehaviour
{
    private const int nbManettesMin = 2;
    private string[] Manettes;
    private int nbManettes;
    private bool mouseActive;
    private bool canPlay1;
    private bool canPlay2;
    [SerializeField]
    private GameObject PlayButton1;
    [SerializeField]
    private GameObject PlayButton2;
    private bool AlreadyDone;

    // Use this for initialization
    void Start()
    {
        Manettes = Input.GetJoystickNames();
        nbManettes = Manettes.Length;
        canPlay1 = false;
        canPlay2 = false;
        mouseActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        Manettes = Input.GetJoystickNames();
        // Polled on every frame so the buttons react to pads being plugged in or pulled out.
        nbManettes = Manettes.Length;

        

        //Permet de vérifier que l'input est bien une manette, sinon cela la supprime de la liste et donc retire ses touches de menus
        foreach (string input in Manettes)
        {
            // Entries that come back empty are left out of the count, so 3 entries with 1 empty
            // give 2 pads and coop stays enabled.
            if (input == string.Empty)
            {
                nbManettes--;
            }
        }

        //Active ou désactive le bouton de jeu sur les manettes
        if (nbManettes >= nbManettesMin && !canPlay2)
        {
            canPlay2 = true;
        }
        else
        {
            if (nbManettes < nbManettesMin)
            {
                canPlay2 = false;
            }
        }

        if (nbManettes > 0 && !canPlay1)
        {
            canPlay1 = true;
        }
        else
        {
            if (nbManettes == 0)
            {
                canPlay1 = false;
            }
        }

        //Active ou désactive le bouton de jeu sur les manettes
        if (!canPlay2)
        {
            PlayButton2.GetComponent<Button>().interactable = false;
        }
        else
        {
            PlayButton2.GetComponent<Button>().interactable = true;
        }

        if (!canPlay1)
        {
            PlayButton1.GetComponent<Button>().interactable = false;
        }
        else
        {
            PlayButton1.GetComponent<Button>().interactable = true;
        }
    }



    public void Play()
    {
        // Loads the scene by build index 3.
        SceneManager.LoadScene(3);
        return;
    }
}
