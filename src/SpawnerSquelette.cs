/*
 * Spawns waves of skeletons as children of this object and destroys itself once all waves are
 * spent and cleared. A wave of m_fEnemiVague copies starts only after m_fTimerSpawn seconds have
 * passed and no child remains, so each wave must be cleared before the next begins. m_iNombreSpawn
 * counts the waves still to come.
 */
using UnityEngine;

public class SpawnerSquelette : MonoBehaviour {

    [SerializeField]
    private GameObject m_GoSpawn;
    [SerializeField]
    private float m_fTimerSpawn;
    [SerializeField]
    private float m_fCurrentTimer;
    [SerializeField]
    private int m_iNombreSpawn;
    [SerializeField]
    private int m_iJoueurInZone;
    [SerializeField]
    private int m_fEnemiVague;
    private Transform m_GoParent;


    // Use this for initialization
    void Start () {
        m_fCurrentTimer = 0;
        m_GoParent = gameObject.transform;
    }
	
	// Update is called once per frame
	void Update () {
        // The timer is never reset. Example: with a 5 second delay and 3 waves, the first wave
        // appears after 5 seconds and each later wave as soon as the previous one is gone.
        m_fCurrentTimer = m_fCurrentTimer + Time.deltaTime;

        if(m_fCurrentTimer > m_fTimerSpawn && m_iNombreSpawn > 0 && transform.childCount == 0)
        {
            SpawnVague(m_fEnemiVague);
            m_iNombreSpawn--; 
        }

        // Starting with m_iNombreSpawn at 0 destroys the spawner on its first frame.
        if(m_iNombreSpawn == 0 && transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }

    private void SpawnVague(int NumEnemis)
    {
        for (int i = 0; i < NumEnemis; i++)
        {
            GameObject NewSkeleton = Instantiate(m_GoSpawn, transform.position, transform.rotation);
            NewSkeleton.transform.parent = m_GoParent;
        }
    }

    void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "TrapsActivator" || _col.tag == "TrapsActivator2")
        {
            m_iJoueurInZone++;
        }
    }
}
