/*
 * Latches on the first collider tagged "Action" and sets pActif on ObjectFile's TrapAction, if it
 * has one. The latch is set even when it has none, so later entries do nothing.
 */
using UnityEngine;

public class ScriptsFile : MonoBehaviour
{

    [SerializeField]
    private GameObject          ObjectFile;
    private bool                TrapActif;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Action" && TrapActif == false)
        {
            if (ObjectFile.GetComponent<TrapAction>() != null)
                ObjectFile.GetComponent<TrapAction>().pActif = true;
            TrapActif = true;
        }
    }
}
