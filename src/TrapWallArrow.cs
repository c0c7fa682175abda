/*
 * Once pActif is set, fires 13 arrows, one each time more than DelayFleche seconds have passed.
 * Each arrow gets a velocity of 25 along world X, and each spawn point is 2 units lower on Z than
 * the last.
 */
using UnityEngine;

public class TrapWallArrow : MonoBehaviour
{
    private bool  Actif;
    [SerializeField]
    private GameObject  SpawnFleche;
    [SerializeField]
    private GameObject  PrefabFleche;
    [SerializeField]
    private float     DelayFleche;
    private float     currentDelayFleche;
    private Vector3     PosSpawn;
    private int         NbSpawn;

    public bool pActif
    {
        set { Actif = value; }
    }

    // Use this for initialization
    void Start()
    {
        Actif = false;
        NbSpawn = 13;
        // X and Y come from SpawnFleche, but Z starts at 4. The 13 arrows appear at z = 4, 2, 0
        // and on down to -20.
        PosSpawn = new Vector3 (SpawnFleche.transform.position.x, SpawnFleche.transform.position.y, 4);
        currentDelayFleche = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Actif == true)
        {
            currentDelayFleche += Time.deltaTime;
            // The timer resets to zero after each arrow, so any time beyond DelayFleche in that
            // frame is dropped.
            if (NbSpawn >0 && currentDelayFleche > DelayFleche)
            {

                GameObject fleche = Instantiate(PrefabFleche, PosSpawn, SpawnFleche.transform.rotation);
                fleche.GetComponent<Rigidbody>().velocity = new Vector3(25.0f, 0.0f, 0.0f);
                PosSpawn = new Vector3(PosSpawn.x, PosSpawn.y, PosSpawn.z -2);
                NbSpawn -= 1;
                currentDelayFleche = 0;
            }
        }
    }
}
