using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    /// <summary>
    /// Adds an impulse to every rigidbody near the explosion, with the force fading over distance.
    /// </summary>
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        // a little script to make additional effects for explosions
        // in this case it is used to add physical force (knockback) to all rigidbodies
        // that are near the explosion.


        public float explosionForce = 4f;                           // the force of the explosion (which decreases by distance)


        private IEnumerator Start()
        {
            // wait one frame because some explosions instantiate debris which should then
            // be pushed by physics force
            yield return null;

            // Radius, force and upward lift all scale with the ParticleSystemMultiplier on this
            // object, which must be present. With a multiplier of 1 the reach is 10 units.
            float multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;
            float r = 10*multiplier;
            var cols = Physics.OverlapSphere(transform.position, r);
            var rigidbodies = new List<Rigidbody>();
            foreach (var col in cols)
            {
                // A body with several colliders shows up once per collider; the list makes sure it
                // gets one impulse.
                if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
                {
                    rigidbodies.Add(col.attachedRigidbody);
                }
            }
            foreach (var rb in rigidbodies)
            {
                rb.AddExplosionForce(explosionForce*multiplier, transform.position, r, 1.0f*multiplier, ForceMode.Impulse);
            }

        }


    }
}
