/*
 * Keeps a skeleton's ragdoll bones dormant and later scatters them. Start makes every child
 * Rigidbody kinematic, disables every child Collider and destroys every CharacterJoint, so the
 * bones ride along with the body and are never linked to each other. DestructionsSkeleton, called
 * by ColliderSkeleton on death, removes animation, wakes the bodies and flings them apart.
 */
using UnityEngine;

public class EnableFalling : MonoBehaviour
{

    float TimeActual;

    private void Start()
    {
        Rigidbody[] Rigidbodies;
        Rigidbodies = GetComponentsInChildren<Rigidbody>();

        for (int i = 0; i < Rigidbodies.Length; i++)
        {
            Rigidbodies[i].isKinematic = true;
        }

        Collider[] Colliders;
        Colliders = GetComponentsInChildren<Collider>();

        for (int Counter2 = 0; Counter2 < Colliders.Length; Counter2++)
        {
            Colliders[Counter2].enabled = false;
        }

        CharacterJoint[] CharacterJoints;
        CharacterJoints = GetComponentsInChildren<CharacterJoint>();
        
        for (int Counter = 0; Counter < CharacterJoints.Length; Counter++)
        {
            Destroy(CharacterJoints[Counter]);
        }
    }

    public void DestructionsSkeleton()
    {
        // Component destruction takes effect at the end of the frame, not immediately.
        Destroy(GetComponent<Animator>());
        if(GetComponent<AnimationAttackAI>() != null)
        {
            Destroy(GetComponent<AnimationAttackAI>());
        }

        Collider[] Colliders;
        Colliders = GetComponentsInChildren<Collider>();
        for (int Counter = 0; Counter < Colliders.Length; Counter++)
        {
            Colliders[Counter].enabled = false;
        }

        Rigidbody[] Rigidbodies;
        Rigidbodies = GetComponentsInChildren<Rigidbody>();

        for (int i = 0; i < Rigidbodies.Length; i++)
        {
            Rigidbodies[i].isKinematic = false;
            // Integer Random.Range excludes the upper bound, so each axis gets an acceleration
            // from -250 to 249 and a rotation from 0 to 24 degrees.
            Rigidbodies[i].AddForce(new Vector3(Random.Range(-250, 250), Random.Range(-250, 250), Random.Range(-250, 250)), ForceMode.Acceleration);
            Rigidbodies[i].gameObject.transform.Rotate(new Vector3(Random.Range(0, 25), Random.Range(0, 25), Random.Range(0, 25)));
            // Unparented so each bone moves on its own instead of being carried by its parent's
            // transform.
            Rigidbodies[i].GetComponent<Transform>().SetParent(null);
            Rigidbodies[i].gameObject.AddComponent<DestroyScalable>();
            Rigidbodies[i].gameObject.GetComponent<DestroyScalable>().Dying = true; 
          
        }
    }
}
