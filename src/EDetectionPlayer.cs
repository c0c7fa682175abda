/*
 * Sets or clears the parent Skeleton_Soldier's m_bDetectionAttack when this trigger enters or
 * leaves a traps activator zone. Entering or leaving "TrapsActivator" counts only while the
 * soldier targets an object with ControllerJ1, and "TrapsActivator2" only while it targets one
 * with ControllerJ2. A soldier with no target ignores both.
 */
using UnityEngine;

public class EDetectionPlayer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "TrapsActivator")
        {
            if (GetComponentInParent<Skeleton_Soldier>().Target != null)
            {
                // Only the activator of the player that the soldier targets sets the flag.
                if (GetComponentInParent<Skeleton_Soldier>().Target.gameObject.GetComponent<ControllerJ1>() != null)
                {
                    GetComponentInParent<Skeleton_Soldier>().m_bDetectionAttack = true;
                }
            }
        }
        else if (other.gameObject.tag == "TrapsActivator2")
        {
            if (GetComponentInParent<Skeleton_Soldier>().Target != null)
            {
                if (GetComponentInParent<Skeleton_Soldier>().Target.gameObject.GetComponent<ControllerJ2>() != null)
                {
                    GetComponentInParent<Skeleton_Soldier>().m_bDetectionAttack = true;
                }
            }
        }
    }

    /// <summary>
    /// Exit clears the flag under the same target condition as entry. If the target changed while
    /// the soldier was inside a zone, leaving that zone leaves the flag set.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "TrapsActivator")
        {
            if (GetComponentInParent<Skeleton_Soldier>().Target != null)
            {
                if (GetComponentInParent<Skeleton_Soldier>().Target.gameObject.GetComponent<ControllerJ1>() != null)
                {
                    GetComponentInParent<Skeleton_Soldier>().m_bDetectionAttack = false;
                }
            }
        }
        else if (other.gameObject.tag == "TrapsActivator2")
        {
            if (GetComponentInParent<Skeleton_Soldier>().Target != null)
            {
                if (GetComponentInParent<Skeleton_Soldier>().Target.gameObject.GetComponent<ControllerJ2>() != null)
                {
                    GetComponentInParent<Skeleton_Soldier>().m_bDetectionAttack = false;
                }
            }
        }
    }
}
