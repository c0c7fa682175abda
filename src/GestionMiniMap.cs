/*
 * Each frame, for every active room in m_Room, sets the image at the same index in m_ImageRoom
 * from that room's InfoRoom. An empty room gets sprite 1 and AfficheHerse(false); any other room
 * gets sprite 0, with AfficheHerse(true) while it is locked. The last image never has its sprite
 * changed. Curseur is then moved onto the image at player 1's ControllerJ1.numRoom, which InfoRoom
 * sets on trigger entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GestionMiniMap : MonoBehaviour
{
    [SerializeField]
    private Sprite[] m_TabSprite;

    /// <summary>
    /// Parallel to m_Room: index i of both arrays is the same room, so m_Room needs at least as
    /// many entries as this array.
    /// </summary>
    [SerializeField]
    private Image[] m_ImageRoom;

    [SerializeField]
    private GameObject[] m_Room;
    //Player immobile référentiel de la map 
    private GameObject Player;
    [SerializeField]
    private GameObject Curseur;

    // Use this for initialization
    void Start ()
    {
        //référentiel de la map
        Player = GameObject.Find("TrapsActivator");
	}
	
	// Update is called once per frame
	void Update ()
    {
        for (int i = 0; i < m_ImageRoom.Length; i++)
        {
            if (m_Room[i].activeInHierarchy)
            {
                if (m_Room[i].GetComponent<InfoRoom>().SalleVide == true && i != m_ImageRoom.Length -1)
                {
                    m_ImageRoom[i].GetComponent<Image>().sprite = m_TabSprite[1];
                    m_ImageRoom[i].GetComponent<RoomMiniMap>().AfficheHerse(false);
                }
                else
                {   
                    if(i != m_ImageRoom.Length -1 )
                    {
                        m_ImageRoom[i].GetComponent<Image>().sprite = m_TabSprite[0];
                    }

                    if (m_Room[i].GetComponent<InfoRoom>().m_bLock == true)
                    {
                        m_ImageRoom[i].GetComponent<RoomMiniMap>().AfficheHerse(true);
                    }
                    else if (m_Room[i].GetComponent<InfoRoom>().SalleVide == true)
                    {
                        // Only the last image reaches this, because an empty room at any other
                        // index takes the first branch.
                        m_ImageRoom[i].GetComponent<RoomMiniMap>().AfficheHerse(false);
                    }
                }
            }
        }
        //On "déplace" la map en fonction de la salle où se trouve le joueur
        Curseur.GetComponent<RectTransform>().position = m_ImageRoom[Player.GetComponentInParent<ControllerJ1>().numRoom].gameObject.GetComponent<RectTransform>().position;
    }
}
