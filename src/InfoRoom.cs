/*
 * Tracks one room's state each frame: which players stand in it, whether its enemies have been
 * shown, whether it is locked and whether it counts as empty. Player triggers set m_bPlayer1,
 * m_bPlayer2 and m_bVisited. Update hides the enemies under EmplacementMob once, shows them and
 * locks the room when the required players are inside, and unlocks it and sets SalleVide once that
 * container has no children left. GestionMiniMap reads SalleVide, m_bLock and the
 * ControllerJ1.numRoom written here.
 */
using UnityEngine;

public class InfoRoom : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GoTonneau;
    /// <summary>
    /// Only read here; while it is null, the non-boss branch skips hiding enemies and the empty
    /// checks.
    /// </summary>
    [HideInInspector]
    public GameObject infoRoom; //Lien vers le prefab de ce type de salle 
    //Joueurs
    [SerializeField]
    private bool m_bPop, m_bPlayer1, m_bPlayer2;
    /// <summary>
    /// Keeps m_GoTonneau from being instantiated more than once for this room.
    /// </summary>
    private bool m_bPopTonneau;
    [SerializeField]
    public bool m_bLock;
    /// <summary>
    /// Static, so it is shared by every room; each InfoRoom's Start overwrites it from the same
    /// scene lookup.
    /// </summary>
    public static bool m_bMultijoueur;

    //Spawn des ennemis
    private Transform[] TabChildren;
    /// <summary>
    /// Count of filled slots in TabChildren, which has 1000 slots, so a room's list holds at most
    /// 1000 enemies.
    /// </summary>
    private int TailleTab;
    [SerializeField]
    private bool m_bCreateTab, m_bPopEnnemis;

    //Map : Salle Vide
    public bool SalleVide;
    private bool m_bVisited;

    //Salle
    [SerializeField]
    private int NumRoom;

    [SerializeField]
    private bool m_bBoss;

    // Use this for initialization
    void Start ()
    {
        //On vérifie si on est en multijoueur
        if(GameObject.Find("TrapsActivator2") != null)
        {
            // A second activator in the scene means both players must be inside before a room
            // triggers.
            m_bMultijoueur = true;
        }
        else
        {
            m_bMultijoueur = false;
        }

        //Variables relatives aux joueurs
        m_bLock = false;

        //Variables pour le spawn des ennemis
        TabChildren = new Transform[1000];
        TailleTab = 0;

        m_bCreateTab = false;
        m_bPopEnnemis = false;
        m_bPopTonneau = false;

        //Map : Variable si la salle est vide
        SalleVide = false;
        m_bVisited = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Boss rooms skip enemy hiding and m_GoTonneau; they only lock on entry and unlock once
        // the mob container empties.
        if(!m_bBoss)
        {
            if (infoRoom != null)
            {
                //Cache les ennemis au départ
                if (m_bCreateTab == false && m_bPop == true)
                {
                    // GetComponentInChildren<Transform> returns EmplacementMob's own Transform,
                    // and iterating a Transform visits its direct children, so each direct child
                    // is stored and hidden.
                    foreach (Transform g in infoRoom.GetComponent<CreateWallMap>().EmplacementMob.GetComponentInChildren<Transform>())
                    {
                        TabChildren[TailleTab] = g;

                        g.gameObject.SetActive(false);

                        TailleTab++;
                    }

                    // Stops the collection from repeating, so the enemies are hidden only once.
                    m_bCreateTab = true;
                }

                //Troll du tonneau
                if (infoRoom.GetComponent<CreateWallMap>().EmplacementCoffre != null && infoRoom.GetComponent<CreateWallMap>().EmplacementMob != null && m_bPopTonneau == false && m_bPop == true)
                {
                    // Deactivated enemies still count as children, so this passes only once they
                    // are destroyed or if the container started empty.
                    if (infoRoom.GetComponent<CreateWallMap>().EmplacementMob.transform.childCount == 0)
                    {
                        GameObject goTonneau;

                        goTonneau = Instantiate(m_GoTonneau);

                        goTonneau.transform.parent = infoRoom.transform;

                        goTonneau.transform.position = infoRoom.GetComponent<CreateWallMap>().EmplacementCoffre.transform.position;

                        m_bPopTonneau = true;

                        // Clearing the room both unlocks it and marks it empty for the minimap.
                        m_bLock = false;
                        SalleVide = true;

                    }
                }
                //Map : Vérification pour bien affiché la salle lorsque son nombre d'ennemis est à zéro
                else if (infoRoom.GetComponent<CreateWallMap>().EmplacementMob != null && m_bVisited)
                {
                    // Reached once m_GoTonneau has spawned or a spot is missing; only a room a
                    // player has entered becomes empty here.
                    if (infoRoom.GetComponent<CreateWallMap>().EmplacementMob.transform.childCount == 0)
                    {
                        m_bLock = false;
                        SalleVide = true;
                    }
                }
            }

            //Solo reliquat
            if (!m_bMultijoueur && m_bPlayer1 == true && m_bPopEnnemis == false && m_bPop == true)
            {
                // Shows every stored enemy once in solo, as soon as player 1 is inside; TailleTab
                // bounds the loop so unused slots are never read.
                for (int i = 0; i < TailleTab; i++)
                {
                    // Destroyed enemies compare equal to null under Unity's object equality, so
                    // they are skipped.
                    if(TabChildren[i] != null)
                    {
                        TabChildren[i].gameObject.SetActive(true);
                    }
                }

                m_bPopEnnemis = true;
                // The lock is what makes GestionMiniMap call AfficheHerse(true) for this room.
                m_bLock = true;
            }

            //Multijoueur
            else if (m_bMultijoueur == true && m_bPlayer1 == true && m_bPlayer2 == true && m_bPopEnnemis == false && m_bPop == true)
            {
                // In multiplayer, both players must be inside at the same time before enemies
                // appear and the room locks.
                for (int i = 0; i < TailleTab; i++)
                {
                    if (TabChildren[i] != null)
                    {
                        TabChildren[i].gameObject.SetActive(true);
                    }
                }

                m_bPopEnnemis = true;
                m_bLock = true;
            }
        }
        else if(m_bBoss)
        {
            //Solo reliquat
            if (!m_bMultijoueur && m_bPlayer1 == true && m_bPopEnnemis == false)
            {
                    // Boss rooms have no stored enemies to show; entering only sets the lock.
                    m_bPopEnnemis = true;
                    m_bLock = true;
            }

            //Multijoueur
            else if (m_bMultijoueur == true && m_bPlayer1 == true && m_bPlayer2 == true && m_bPopEnnemis == false)
            {
                    m_bPopEnnemis = true;
                    m_bLock = true;
            }

            //Map : Vérification pour bien affiché la salle lorsque son nombre d'ennemis est à zéro
            if (infoRoom.GetComponent<CreateWallMap>().EmplacementMob != null && m_bVisited)
            {
                // Runs after the lock step in the same frame, so a visited boss room whose
                // EmplacementMob is already empty unlocks straight away.
                if (infoRoom.GetComponent<CreateWallMap>().EmplacementMob.transform.childCount == 0)
                {
                    m_bLock = false;
                    SalleVide = true;
                }
            }
        }
    }

    //Pour indiquer où se trouvent les joueurs
    void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "TrapsActivator" || _col.tag == "TrapsActivator2")
        {
            // ControllerJ1 is checked first, so a collider under both controllers counts only as
            // player 1.
            if (_col.gameObject.GetComponentInParent<ControllerJ1>() != null)
            {
                // Player 1's room number is also written to ControllerJ1.numRoom for the minimap
                // cursor; player 2's room is not recorded.
                m_bPlayer1 = true;

                //Map, on indique dans quelle salle se trouve le joueur
                _col.gameObject.GetComponentInParent<ControllerJ1>().numRoom = NumRoom;
            }

            else if (_col.gameObject.GetComponentInParent<ControllerJ2>() != null)
            {
                m_bPlayer2 = true;
            }

            // Any activator tag marks the room visited, even if neither controller is found in its
            // parents.
            m_bVisited = true;
        }
    }

    /// <summary>
    /// Clears only the presence flags; m_bVisited, the lock and the shown enemies stay as they are,
    /// so leaving does not hide enemies again.
    /// </summary>
    void OnTriggerExit(Collider _col)
    {
        if (_col.tag == "TrapsActivator" || _col.tag == "TrapsActivator2")
        {
            if (_col.gameObject.GetComponentInParent<ControllerJ1>() != null)
            {
                m_bPlayer1 = false;
            }

            else if (_col.gameObject.GetComponentInParent<ControllerJ2>() != null)
            {
                m_bPlayer2 = false;
            }
        }
    }
}
