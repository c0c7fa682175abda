/*
 * Kills a player on contact by setting m_fHPCurrent to zero on the ControllerJ1 or ControllerJ2
 * above the activator collider it hits.
 */
using UnityEngine;

public class Pieux : MonoBehaviour
{
    void OnTriggerEnter(Collider _coll)
    {
        if (_coll.tag == "TrapsActivator")//PlayerOne
        {
            _coll.gameObject.GetComponentInParent<ControllerJ1>().m_fHPCurrent = 0;
        }

        else if (_coll.tag == "TrapsActivator2")//PlayerTwo
        {
            _coll.gameObject.GetComponentInParent<ControllerJ2>().m_fHPCurrent = 0;
        }

    }
}
