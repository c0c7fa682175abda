/*
 * Drives a trap chosen by the Traps_Type string. A Lame trap spins by Rotation each physics step
 * and takes 20 HP from a player it touches; a Pieux trap instead starts its IsActive animation and
 * particles on contact. ActivePieux and DesactivePieux switch the spike collider, the first also
 * playing a random spike sound from the main camera's SoundsInGame, and ChangeBoolAnim clears
 * IsActive.
 */
using UnityEngine;

public class TrapsManager : MonoBehaviour
{
    [Tooltip("Lame, Pieux")] public string Traps_Type;
    public Vector3 Rotation;
    public GameObject coll_Pieux;
    public GameObject ParticlePieux;
    private Animator _animTemp;

    void Start()
    {
        _animTemp = GetComponent<Animator>();   
    }

    void FixedUpdate()
    {
        if (Traps_Type == "Lame")
        {
            // The rotation is inverted and applied per physics step, so Rotation is in degrees per
            // step.
            transform.Rotate(-Rotation);
        }
    }

    void OnTriggerEnter(Collider _coll)
    {
        if (_coll.tag == "TrapsActivator")
        {
            if (Traps_Type == "Lame")
            {
                _coll.gameObject.GetComponentInParent<ControllerJ1>().Decrease_HP(20);
                // Only a hit on player one raises the static m_bModificationViePlayer flag.
                ControllerJ1.m_bModificationViePlayer = true;
            }
            else if (Traps_Type == "Pieux")
            {
                // Testing IsActive first keeps repeated contacts during one activation from
                // spawning more particles.
                if (!_animTemp.GetBool("IsActive"))
                {
                    GameObject partemp = Instantiate(ParticlePieux, transform);
                    partemp.transform.localPosition = Vector3.zero;
                    _animTemp.SetBool("IsActive", true);
                }
                
            }
        }

        if (_coll.tag == "TrapsActivator2")
        {
            if (Traps_Type == "Lame")
            {
                _coll.gameObject.GetComponentInParent<ControllerJ2>().Decrease_HP(20);
            }
            else if (Traps_Type == "Pieux")
            {
                if (!_animTemp.GetBool("IsActive"))
                {
                    GameObject partemp = Instantiate(ParticlePieux, transform);
                    partemp.transform.localPosition = Vector3.zero;
                    _animTemp.SetBool("IsActive", true);
                }
            }
            
        }
    }

    public void ChangeBoolAnim()
    {
        if (_animTemp!=null)
        {
            if (_animTemp.GetBool("IsActive"))
            {
                _animTemp.SetBool("IsActive", false);
            }
        }
        
    }

    public void ActivePieux()
    {
        coll_Pieux.GetComponent<BoxCollider>().enabled = true;
        // Range(int, int) excludes its max, so every PieuxSounds index can be picked.
        GameObject soundtemp = Instantiate(Camera.main.GetComponent<SoundsInGame>().PieuxSounds[(Random.Range(0, Camera.main.GetComponent<SoundsInGame>().PieuxSounds.Length))], transform);
        soundtemp.transform.localPosition = Vector3.zero;
    }
    
    public void DesactivePieux()
    {
        coll_Pieux.GetComponent<BoxCollider>().enabled = false;
    }


}
