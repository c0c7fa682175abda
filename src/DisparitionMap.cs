/*
 * When any collider tagged Action enters this trigger, both players' map overlay objects are
 * deactivated together, not destroyed.
 */
using UnityEngine;

public class DisparitionMap : MonoBehaviour {
    [SerializeField]
    private GameObject MapDispaJ1;
    [SerializeField]
    private GameObject MapDispaJ2;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Action")
        {
            MapDispaJ1.SetActive(false);
            MapDispaJ2.SetActive(false);
        }
    }

}
