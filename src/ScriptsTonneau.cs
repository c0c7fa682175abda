/*
 * Runs a breakable chest: the first hit by a collider tagged Sword or Carreau calls that player's
 * CameraShake, plays the Open animation and starts a timer. The timer is never reset, so one
 * second after the hit particles appear and LootCoffre spawns loot, at 1.5 seconds a
 * falling-particle effect appears above each item, and at 2 seconds the items are set active.
 * LootCoffre rolls each possible item against its Gestion_Stuff drop rate, places it at a random
 * offset and stores it in go, which Update reads back up to m_iCurrentLoot.
 */
using UnityEngine;

public class ScriptsTonneau : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_TabGoLootPossible;
    /// <summary>
    /// Number of items spawned so far and the next free slot in go; it is never reset, so a chest
    /// spawns at most m_iLootMax items.
    /// </summary>
    private int m_iCurrentLoot;
    private bool m_bCoffreDestroy;
    private float timer;
    /// <summary>
    /// Set by the first qualifying hit, after which OnTriggerEnter ignores every other hit.
    /// </summary>
    private bool m_bCoffreOuvert;
    [SerializeField]
    private int m_iLootMax;
    [SerializeField]
    private GameObject Particules;
    [SerializeField]
    private GameObject ParticulesFallLoot;

    private GameObject[] go;

    private bool CanFall;

    private bool AlreadyDoneLoot;
    private bool AlreadyDoneFall;
    private bool AlreadyDoneQualite;

    void Start ()
    {
        CanFall = false;
        m_bCoffreDestroy = false;
        m_bCoffreOuvert = false;
        AlreadyDoneFall = false;
        AlreadyDoneLoot = false;
        AlreadyDoneQualite = false;
        // go is sized here, so LootCoffre must not run before Start.
        go = new GameObject[m_iLootMax];
    }

    public void LootCoffre()
    {
        if (!m_bCoffreDestroy)
        {
            for (int i = 0; i < m_TabGoLootPossible.Length; i++)
            {
                int rand = UnityEngine.Random.Range(0, 100);

                // Range(0, 100) yields 0 to 99, so a drop rate of 30 passes on 30 of the 100
                // values and a rate of 100 or more always passes.
                if (rand < m_TabGoLootPossible[i].GetComponent<Gestion_Stuff>().m_fTauxDrops)
                {
                    // Successful rolls past m_iLootMax are skipped, which keeps indexing of go
                    // inside its length.
                    if (m_iCurrentLoot < m_iLootMax)
                    {

                        // Range(-5, 5) on integers excludes 5, so each offset is a whole number
                        // from -5 to 4.
                        go[m_iCurrentLoot] = Instantiate(m_TabGoLootPossible[i], new Vector3(gameObject.transform.position.x + UnityEngine.Random.Range(-5, 5), gameObject.transform.position.y, gameObject.transform.position.z + UnityEngine.Random.Range(-5, 5)), Quaternion.identity);
                        m_iCurrentLoot++;
                    }
                }
            }
        }
        // When no roll succeeds, this calls itself again until at least one item drops, as long as
        // the chest holds loot and some item has a drop rate.
        if (m_iCurrentLoot == 0 && m_iLootMax > 0 && System.Array.Exists(m_TabGoLootPossible, l => l.GetComponent<Gestion_Stuff>().m_fTauxDrops > 0))
        {
            LootCoffre();
            m_bCoffreDestroy = false;
        }
    }

    void Update()
    {
        if (m_bCoffreDestroy)
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                if (!AlreadyDoneLoot)
                {
                    GameObject particules = Instantiate(Particules, transform);
                    particules.transform.localPosition = Vector3.zero;
                    // Cleared before LootCoffre because LootCoffre only rolls while it is false;
                    // this also hands later frames to the CanFall branch.
                    m_bCoffreDestroy = false;
                    LootCoffre();
                    AlreadyDoneLoot = true;
                    CanFall = true;
                }
                
            }
        }
        else if (CanFall)
        {
            timer += Time.deltaTime;
            if (timer > 1.5f)
            {
                if (!AlreadyDoneFall)
                {
                    for (int i = 0; i < m_iCurrentLoot; i++)
                    {
                        
                        // One effect is spawned per slot, but it is moved 10 units above its item
                        // only when that item still exists; otherwise it keeps the prefab's
                        // position.
                        GameObject particulesFall = Instantiate(ParticulesFallLoot);

                        if (go[i] != null)
                        {
                            particulesFall.transform.position = new Vector3(go[i].transform.position.x, go[i].transform.position.y + 10, go[i].transform.position.z);
                        }
                    }
                    AlreadyDoneFall = true;
                }
            }
            // Both checks pass on every frame after their time, so the AlreadyDone flags make each
            // effect happen once.
            if (timer > 2)
            {
                if (!AlreadyDoneQualite)
                {
                    for (int i = 0; i < m_iCurrentLoot; i++)
                    {
                        if (go[i] != null)
                        {
                            go[i].SetActive(true);
                        }
                    }
                    AlreadyDoneQualite = true;                
                    
                }
            }
        }
    }

    void OnTriggerEnter(Collider Other)
    {
        if ((Other.gameObject.tag == "Sword" || Other.gameObject.tag == "Carreau") && !m_bCoffreOuvert)
        {
            if (Other.gameObject.tag == "Sword")
            {
                if (Other.transform.parent.GetComponent<ControllerJ1>() != null)
                {
                    if (ControllerJ1.CameraShaking == false)
                    {
                        ControllerJ1.CameraShaking = true;
                        // All calls happen within this one frame; with a deltaTime of 0.02 the
                        // loop runs about five times.
                        for (float i = 0; i < 0.1f; i += Time.deltaTime)
                        {
                            ControllerJ1.CameraShake(0.2f);
                        }                        
                    }

                    // CameraShaking is raised only for the loop above and is always false again
                    // when this branch ends.
                    if (ControllerJ1.CameraShaking == true)
                    {
                        ControllerJ1.CameraShaking = false;
                    }
                }
                else
                {
                    if (ControllerJ2.CameraShaking == false)
                    {
                        ControllerJ2.CameraShaking = true;
                        for (float i = 0; i < 0.1f; i += Time.deltaTime)
                        {
                            ControllerJ2.CameraShake(0.2f);
                        }
                    }

                    if (ControllerJ2.CameraShaking == true)
                    {
                        ControllerJ2.CameraShaking = false;
                    }
                }
            }
            else if (Other.GetComponentInParent<Carreau>().m_iNumJoueur == 1)
            {
                if (ControllerJ1.CameraShaking == false)
                {
                    ControllerJ1.CameraShaking = true;
                    for (float i = 0; i < 0.1f; i += Time.deltaTime)
                    {
                        ControllerJ1.CameraShake(0.2f);
                    }
                }

                if (ControllerJ1.CameraShaking == true)
                {
                    ControllerJ1.CameraShaking = false;
                }
            }
            else if (Other.GetComponentInParent<Carreau>().m_iNumJoueur == 2)
            {
                if (ControllerJ2.CameraShaking == false)
                {
                    ControllerJ2.CameraShaking = true;
                    for (float i = 0; i < 0.1f; i += Time.deltaTime)
                    {
                        ControllerJ2.CameraShake(0.2f);
                    }
                }

                if (ControllerJ2.CameraShaking == true)
                {
                    ControllerJ2.CameraShaking = false;
                }
            }
            // Any sword or Carreau reaches here, even a Carreau whose m_iNumJoueur is neither 1
            // nor 2; setting both flags starts the Update countdown and blocks later hits.
            GetComponent<Animator>().SetBool("Open", true);
            m_bCoffreDestroy = true;
            m_bCoffreOuvert = true;
        }
    }
}
