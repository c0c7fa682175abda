/*
 * Every physics step, shows m_GoLock while m_Room's InfoRoom reports m_bLock and hides it
 * otherwise.
 */
using UnityEngine;

public class GestionBarricade : MonoBehaviour
{
    [SerializeField]
    public GameObject m_Room;
    [SerializeField]
    private GameObject m_GoLock;

    void FixedUpdate()
    {
        // SetActive is called only when the lock's active state differs from the room's lock flag.
        if (m_Room.GetComponent<InfoRoom>().m_bLock && !m_GoLock.activeInHierarchy)
        {
            m_GoLock.SetActive(true);
        }
        else if (!m_Room.GetComponent<InfoRoom>().m_bLock  && m_GoLock.activeInHierarchy)
        {
            m_GoLock.SetActive(false);
        }
    }
}
