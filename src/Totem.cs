/*
 * A turret that locks onto the first Player-tagged collider entering its trigger and fires Spell
 * at it every SpellDelai seconds until the target moves farther than DistanceShoot. SpellSpot is
 * shown only while a target is held. Spells are spawned at the totem and aimed with LookAt, and
 * nothing here gives them velocity.
 */
using UnityEngine;

public class Totem : MonoBehaviour {
    [SerializeField]
    private GameObject Spell;
    [SerializeField]
    private GameObject SpellSpot;
    [SerializeField]
    private float SpellDelai = 1f;
    [SerializeField]
    private float DistanceShoot = 30;

    private float m_fSpellDelaiActual;
    private GameObject Target;
    

    private void Start()
    {
        SpellSpot.SetActive(false);        
    }

    private void FixedUpdate()
    {
        if (Target != null)
        {
            // With SpellDelai 1, the first shot comes just over a second after locking on, then
            // roughly one per second.
            m_fSpellDelaiActual += 1 * Time.deltaTime;

            if (m_fSpellDelaiActual > SpellDelai)
            {
                m_fSpellDelaiActual = 0;
                ShootSpell();
            }

            // Dropping the target resets the timer, so the next target also waits a full delay.
            if (Vector3.Distance(Target.transform.position, transform.position) > DistanceShoot)
            {
                SpellSpot.SetActive(false);
                Target = null;
                m_fSpellDelaiActual = 0;
            }
        }
    }

    void ShootSpell()
    {
        GameObject Spells = Instantiate(Spell);
        Spells.transform.position = transform.position;
        Spells.transform.LookAt(Target.transform.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only one target is held at a time. Other players entering are ignored until it is
        // dropped.
        if (other.gameObject.tag == "Player" && Target == null)
        {
            SpellSpot.SetActive(true);
            Target = other.gameObject;
        }
    }
}
