using UnityEngine;

public class GestionLoot : MonoBehaviour {

    [SerializeField]
    private static GameObject[] m_TabLoot;
    [SerializeField]
    private GameObject[] m_pTabLoot;
    public static bool m_bLoot;

    // Use this for initialization
    void Start ()
    {
        // Copies the inspector array into the static field so the static SpawnLoot can reach it;
        // SpawnLoot only works after this Start has run.
        m_TabLoot = m_pTabLoot;
        m_bLoot = false;
    }

    /// <summary>
    /// Rolls 0-99 per entry, so a rate of 30 drops about 30% of the time. Only the first success in
    /// array order spawns: m_bLoot blocks the later entries of the same roll.
    /// </summary>
    public static void SpawnLoot(Transform trans)
    {
        m_bLoot = false;
        for (int i = 0; i < m_TabLoot.Length; i++)
        {
            var myRandom = Random.Range(0, 100);
            if (myRandom < m_TabLoot[i].GetComponent<Gestion_Stuff>().m_fTauxDrops && !m_bLoot)
            {
                Instantiate(m_TabLoot[i], trans.position, trans.rotation);

                m_bLoot = true;
            }
        }
    }


}
