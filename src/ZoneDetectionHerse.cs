/*
 * Opens a gate and sends players across once they stand in this trigger zone. Start picks solo or
 * two-player mode and finds the room through the parent GestionBarricade, the trigger callbacks
 * record which player objects are inside, and each physics step, when player one's m_bPassagePont
 * is set, opens the gate, frees the pillar colliders and calls DeplacementPont with this zone's
 * direction, orientation, target and object. An entry gate waits for the room's m_bLock to be
 * false and an exit gate does not; a room without InfoRoom lets only an exit gate open, by hiding
 * its mesh instead of animating it.
 */
using UnityEngine;

public class ZoneDetectionHerse : MonoBehaviour
{
    /// <summary>
    /// entree gates wait for the room to unlock; sortie gates ignore the lock.
    /// </summary>
    private enum Type 
    {
        entree = 0,
        sortie,
    }
    [SerializeField]
    private Type m_eTypeHerse;

    public enum Orientation
    {
        Horizontal = 0,
        Vertical,
    }
    [SerializeField]
    private Orientation m_eOrientationHerse;

    public enum Direction
    {
        Gauche = 0,
        Droite,
    }
    [SerializeField]
    private Direction m_eDirectionHerse;


    /// <summary>
    /// In two-player mode both players must be inside the zone before either is moved.
    /// </summary>
    private bool m_bMultiPlayer;

    /// <summary>
    /// Serialized, so these can also start true from the inspector before any trigger fires.
    /// </summary>
    [SerializeField]
    private bool m_bPlayer1;
    [SerializeField]
    private bool m_bPlayer2;
    [SerializeField]
    private bool m_bEnemis;

    /// <summary>
    /// FixedUpdate needs Room, so the parent GestionBarricade must have m_Room set at Start.
    /// </summary>
    GameObject Room;

    [SerializeField]
    public GameObject m_GoHerse; //Herse
    [SerializeField]
    public GameObject m_GoPilierD; //Pilier
    [SerializeField]
    public GameObject m_GoPilierG; //Pilier

    [SerializeField]
    private GameObject m_GoTarget; //Cible
    /// <summary>
    /// Kept after the player leaves; only the m_bPlayer flags tell who is inside.
    /// </summary>
    private GameObject m_GoPlayer1;
    private GameObject m_GoPlayer2;
	
    void Start()
    {
        // GameObject.Find matches an active object's name, not its tag.
        if (GameObject.Find("TrapsActivator2"))
        {
            m_bMultiPlayer = true;
        }
        else
        {
            m_bMultiPlayer = false;
        }
        // Forced true whatever the inspector holds.
        m_bEnemis = true;

        if (GetComponentInParent<GestionBarricade>().m_Room != null)
        {
            Room = GetComponentInParent<GestionBarricade>().m_Room;
        }        
    }

    void FixedUpdate()
    {
        if (Room.GetComponent<InfoRoom>() != null)
        {
            if (Room.GetComponent<InfoRoom>().infoRoom != null)
            {
                if (Room.GetComponent<InfoRoom>().m_bLock == false || m_eTypeHerse == Type.sortie)
                {
                    if (m_bMultiPlayer == false && m_bPlayer1 == true)
                    {
                        // This runs every physics step, so while m_bPassagePont stays true the
                        // gate calls and DeplacementPont repeat each step.
                        if (m_GoPlayer1.GetComponent<ControllerJ1>().m_bPassagePont == true)
                        {
                            m_GoHerse.GetComponent<Animator>().SetBool("open", true);
                            // A trigger gate collider and disabled pillar colliders let the
                            // players walk through.
                            m_GoHerse.GetComponent<BoxCollider>().isTrigger = true;
                            m_GoPilierD.GetComponent<BoxCollider>().enabled = false;
                            m_GoPilierG.GetComponent<BoxCollider>().enabled = false;
                            m_GoPlayer1.GetComponent<ControllerJ1>().DeplacementPont(m_eDirectionHerse, m_eOrientationHerse, m_GoTarget.transform, gameObject);
                        }

                    }
                    else if (m_bMultiPlayer == true && m_bPlayer1 == true && m_bPlayer2 == true)
                    {
                        // Only player one's m_bPassagePont is tested, yet both controllers are
                        // moved.
                        if (m_GoPlayer1.GetComponent<ControllerJ1>().m_bPassagePont == true)
                        {
                            m_GoHerse.GetComponent<Animator>().SetBool("open", true);
                            m_GoHerse.GetComponent<BoxCollider>().isTrigger = true;
                            m_GoPilierD.GetComponent<BoxCollider>().enabled = false;
                            m_GoPilierG.GetComponent<BoxCollider>().enabled = false;
                            m_GoPlayer1.GetComponent<ControllerJ1>().DeplacementPont(m_eDirectionHerse, m_eOrientationHerse, m_GoTarget.transform, gameObject);
                            m_GoPlayer2.GetComponent<ControllerJ2>().DeplacementPont(m_eDirectionHerse, m_eOrientationHerse, m_GoTarget.transform, gameObject);
                        }
                    }
                }
            }
        }
        else
        {
            // With no InfoRoom only an exit gate opens, hidden through its MeshRenderer rather
            // than the open animation.
            if (m_eTypeHerse == Type.sortie)
            {
                if (m_bMultiPlayer == false && m_bPlayer1 == true)
                {
                    if (m_GoPlayer1.GetComponent<ControllerJ1>().m_bPassagePont == true)
                    {
                        m_GoHerse.GetComponent<MeshRenderer>().enabled = false;
                        m_GoHerse.GetComponent<BoxCollider>().isTrigger = true;
                        m_GoPilierD.GetComponent<BoxCollider>().enabled = false;
                        m_GoPilierG.GetComponent<BoxCollider>().enabled = false;
                        m_GoPlayer1.GetComponent<ControllerJ1>().DeplacementPont(m_eDirectionHerse, m_eOrientationHerse, m_GoTarget.transform, gameObject);
                    }

                }
                else if (m_bMultiPlayer == true && m_bPlayer1 == true && m_bPlayer2 == true)
                {
                    if (m_GoPlayer1.GetComponent<ControllerJ1>().m_bPassagePont == true)
                    {
                        m_GoHerse.GetComponent<MeshRenderer>().enabled = false;
                        m_GoHerse.GetComponent<BoxCollider>().isTrigger = true;
                        m_GoPilierD.GetComponent<BoxCollider>().enabled = false;
                        m_GoPilierG.GetComponent<BoxCollider>().enabled = false;
                        m_GoPlayer1.GetComponent<ControllerJ1>().DeplacementPont(m_eDirectionHerse, m_eOrientationHerse, m_GoTarget.transform, gameObject);
                        m_GoPlayer2.GetComponent<ControllerJ2>().DeplacementPont(m_eDirectionHerse, m_eOrientationHerse, m_GoTarget.transform, gameObject);
                    }
                }
            } 
        }     
    }

    void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "TrapsActivator" || _col.tag == "TrapsActivator2")
        {
            // The tag does not pick the player; the controller found above the collider does.
            if (_col.gameObject.GetComponentInParent<ControllerJ1>() != null)
            {
                // FixedUpdate calls GetComponent on this object, so the controller must sit on the
                // activator's direct parent.
                m_GoPlayer1 = (_col.gameObject.transform.parent).gameObject;
                m_bPlayer1 = true;
            }
            else if (_col.gameObject.GetComponentInParent<ControllerJ2>() != null)
            {
                m_GoPlayer2 = (_col.gameObject.transform.parent).gameObject;
                m_bPlayer2 = true;
            }
        }
    }
    
    void OnTriggerExit(Collider _col)
    {
        if (_col.tag == "TrapsActivator" || _col.tag == "TrapsActivator2")
        {
            if (_col.gameObject.GetComponentInParent<ControllerJ1>() != null)
            {
                // Only the flag is cleared; m_GoPlayer1 still points at the player.
                m_bPlayer1 = false;
            }
            else if (_col.gameObject.GetComponentInParent<ControllerJ2>() != null)
            {
                m_bPlayer2 = false;
            }
        }
    }
}
