/*
 * Decides from a room's number which of its four sides are open passages and which are closed
 * walls. GenerateurMap writes m_iNumRoom after instantiating the room. Update then maps that
 * number through a fixed table to the flags h, g, b and d, and PlacerWall shows either the passage
 * object (P) or the wall object (W) for each side. h drives the Haut pair, b Bas, g Gauche and d
 * Droite. While m_iNumRoom is zero the room is left untouched.
 */
using UnityEngine;

public class CreateWallMap : MonoBehaviour {

    /// <summary>
    /// Written by GenerateurMap. Zero means not yet assigned, and nothing is placed.
    /// </summary>
    public int m_iNumRoom;

    [SerializeField]
    private GameObject HautW;
    [SerializeField]
    private GameObject BasW;
    [SerializeField]
    private GameObject GaucheW;
    [SerializeField]
    private GameObject DroiteW;
    [SerializeField]
    private GameObject HautP;
    [SerializeField]
    private GameObject BasP;
    [SerializeField]
    private GameObject GaucheP;
    [SerializeField]
    private GameObject DroiteP;

    private bool h;
    private bool g;
    private bool b;
    private bool d;
    private bool m_bCreateWall = false;

    [SerializeField]
    public GameObject EmplacementCoffre;

    [SerializeField]
    public GameObject EmplacementMob;

    // Update is called once per frame
    void Update()
    {
        if (m_iNumRoom != 0 && m_bCreateWall == false)
        {
            // The table is keyed by the room number plus one. Example: m_iNumRoom 4 selects case
            // 5, setting h, b and d true and g false, so Gauche gets its wall and the other three
            // sides get passages. A number of 16 or more matches no case and leaves the flags as
            // they are, which start false, so every side is walled.
            switch (m_iNumRoom + 1)
            {
                case 1:
                    h = false;
                    g = false;
                    b = true;
                    d = true;
                    break;
                case 2:
                    h = false;
                    g = true;
                    b = true;
                    d = true;
                    break;
                case 3:
                    h = false;
                    g = true;
                    b = true;
                    d = true;
                    break;
                case 4:
                    h = false;
                    g = true;
                    b = true;
                    d = false;
                    break;
                case 5:
                    h = true;
                    g = false;
                    b = true;
                    d = true;
                    break;
                case 6:
                    h = true;
                    g = true;
                    b = true;
                    d = true;
                    break;
                case 7:
                    h = true;
                    g = true;
                    b = true;
                    d = true;
                    break;
                case 8:
                    h = true;
                    g = true;
                    b = true;
                    d = false;
                    break;
                case 9:
                    h = true;
                    g = false;
                    b = true;
                    d = true;
                    break;
                case 10:
                    h = true;
                    g = true;
                    b = true;
                    d = true;
                    break;
                case 11:
                    h = true;
                    g = true;
                    b = true;
                    d = true;
                    break;
                case 12:
                    h = true;
                    g = true;
                    b = true;
                    d = false;
                    break;
                case 13:
                    h = true;
                    g = false;
                    b = false;
                    d = true;
                    break;
                case 14:
                    h = true;
                    g = true;
                    b = false;
                    d = true;
                    break;
                case 15:
                    h = true;
                    g = true;
                    b = false;
                    d = true;
                    break;
                case 16:
                    h = true;
                    g = true;
                    b = false;
                    d = true;
                    break;

            }

            PlacerWall();

        }
    }

    private void PlacerWall()
    {

        if (HautP != null && HautW != null && BasP != null && BasW != null && GaucheP != null && GaucheW != null
            && DroiteP != null && DroiteW != null)
        {


            // Every side follows the same rule: a true flag activates the passage and hides the
            // wall, and false does the reverse.
            if (h == true)
            {
                HautP.SetActive(true);
                HautW.SetActive(false);

            }
            else
            {
                HautP.SetActive(false);
                HautW.SetActive(true);

            }

        }

        if (b == true)
        {
            BasP.SetActive(true);
            BasW.SetActive(false);

        }
        else
        {
            BasP.SetActive(false);
            BasW.SetActive(true);

        }

        if (g == true)
        {
            GaucheP.SetActive(true);
            GaucheW.SetActive(false);

        }
        else
        {
            GaucheP.SetActive(false);
            GaucheW.SetActive(true);

        }

        if (d == true)
        {
            DroiteP.SetActive(true);
            DroiteW.SetActive(false);

        }
        else
        {
            DroiteP.SetActive(false);
            DroiteW.SetActive(true);

        }


    }
}
