/*
 * Lets a child object call LancerSpell on the nearest Skeleton_Wizard among its parents.
 */
using UnityEngine;

public class AnimSkeletonWizard : MonoBehaviour
{
    public void CreateSpell()
    {
        GetComponentInParent<Skeleton_Wizard>().LancerSpell();
    }
}
