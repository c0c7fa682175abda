/*
 * Hides every direct child at start and shows them all when a collider tagged "TrapsActivator" or
 * "TrapsActivator2" enters. Enter sets a per-player flag for any collider with ControllerJ1 or
 * ControllerJ2 in its parents. Exit clears a flag only for activator-tagged colliders. The
 * children are hidden again once both flags are false.
 */
using UnityEngine;

public class PopEnemies : MonoBehaviour {

    [SerializeField]
    private bool        m_bPlayer1;
    [SerializeField]
    private bool        m_bPlayer2;
    [SerializeField]
    private float       m_fDistance;

    [SerializeField]
    private GameObject m_GoTonneau;
    private bool        m_bPopTonneau;

    public static int     NumRoom;

    private Transform[] TabChildren;
    private int TailleTab;

	void Start ()
    {
        //------on remplie le tableau des enfants-----//
        TabChildren = new Transform[1000];//on limite le tableau à 1000 enfants au cas où
        TailleTab = 0;
        // Enumerating a Transform yields only its direct children, so grandchildren are not stored
        // or hidden.
        foreach (Transform Child in GetComponentInChildren<Transform>())
        {
            TabChildren[TailleTab] = Child;
            Child.gameObject.SetActive(false);
            TailleTab++;
        }
        //------fin remplissage tableau ------//

        m_bPopTonneau       = false;
	}
	
	void Update ()
    {
	}

    void OnTriggerEnter(Collider _col)
    {
        if(_col.tag == "TrapsActivator" ||
            _col.tag == "TrapsActivator2")
        {
            for (int i = 0; i < TailleTab; i++)
            {
                if (TabChildren[i] != null)
                    TabChildren[i].gameObject.SetActive(true);
            }
        }
        // The else-if means a collider with both controllers in its parents counts only as player
        // one.
        if (_col.gameObject.GetComponentInParent<ControllerJ1>() != null)
        {
            m_bPlayer1      = true;
        }

        else if (_col.gameObject.GetComponentInParent<ControllerJ2>() != null)
        {
            m_bPlayer2      = true;
        }
    }

    void OnTriggerExit(Collider _col)
    {
        if (_col.tag == "TrapsActivator" ||
            _col.tag == "TrapsActivator2")
        {
            if (_col.gameObject.GetComponentInParent<ControllerJ1>() != null)
            {
                m_bPlayer1      = false;
            }

            else if (_col.gameObject.GetComponentInParent<ControllerJ2>() != null)
            {
                m_bPlayer2      = false;
            }

            // Children are hidden only when neither player is flagged as inside.
            if (!m_bPlayer1 && !m_bPlayer2)
            {
                for (int i = 0; i < TailleTab; i++)
                {
                    if (TabChildren[i] != null)
                        TabChildren[i].gameObject.SetActive(false);
                }
            }
        }
    }

}
