/*
 * Links a trigger volume to a player's controller so it can lock onto a target. Start picks the
 * ControllerJ1 or ControllerJ2 component on Parent. Trigger contacts with objects tagged
 * "LockTarget" then set that controller's TargetSkeleton to the collider's parent object, or clear
 * it on exit.
 */
using UnityEngine;

public class AimLockScript : MonoBehaviour
{
    [SerializeField]
    private GameObject Parent;

    private ControllerJ1 controllerj1;
    private ControllerJ2 controllerj2;

    // Start is called before the first frame update
    void Start()
    {
        // If Parent carries both components, only ControllerJ1 is kept because of the else-if.
        if(Parent.GetComponent<ControllerJ1>() != null)
        {
            controllerj1 = Parent.GetComponent<ControllerJ1>();
        } else if (Parent.GetComponent<ControllerJ2>() != null)
        {
            controllerj2 = Parent.GetComponent<ControllerJ2>();
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        if(_col.gameObject.tag == "LockTarget")
        {
            // A lock is taken only while that controller class's right-stick flag is set. A target
            // entered with the stick at rest is not locked until it is entered again.
            if(controllerj1 != null && ControllerJ1.RightStickMoving)
            {
                controllerj1.TargetSkeleton = _col.transform.parent.gameObject;
            }
            else if (controllerj2 != null && ControllerJ2.RightStickMoving)
            {
                controllerj2.TargetSkeleton = _col.transform.parent.gameObject;
            }
        }
    }

    private void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.tag == "LockTarget")
        {
            // Clearing ignores the stick and which target was left, so exiting any LockTarget
            // drops the current lock.
            if (controllerj1 != null)
            {
                controllerj1.TargetSkeleton = null;
            }
            else if (controllerj2 != null)
            {
                controllerj2.TargetSkeleton = null;
            }
        }
    }
}
