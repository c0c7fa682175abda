/*
 * On contact, deals 20 damage and destroys the spell. TrapsActivator colliders hit the
 * ControllerJ1 found on them or a parent, and TrapsActivator2 colliders hit ControllerJ2; other
 * colliders have no effect.
 */
using UnityEngine;

public class SpellDamages : MonoBehaviour {

    void OnTriggerEnter(Collider _col)
    {
        if(_col.tag == "TrapsActivator")
        {
            _col.gameObject.GetComponentInParent<ControllerJ1>().Decrease_HP(20);
            Destroy(this.gameObject);
        }
        else if(_col.tag == "TrapsActivator2")
        {
            _col.gameObject.GetComponentInParent<ControllerJ2>().Decrease_HP(20);
            Destroy(this.gameObject);
        }

    }

}
