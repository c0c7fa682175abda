using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExtinguishableParticleSystem : MonoBehaviour
    {
        // objects with this script can be extinguished - the emission of the particle systems is stopped.


        public float multiplier = 1;                        // particle size multiplier


        private ParticleSystem[] m_Systems;                 // the systems to extinguish


        private void Start()
        {
            // Filled in Start, so Extinguish cannot run before this object has started. Systems on
            // this object itself are included.
            m_Systems = GetComponentsInChildren<ParticleSystem>();
        }


        public void Extinguish()           // public function, called when the extinguisher hits this object
        {
            // disable emission
            foreach (var system in m_Systems)
            {
                // Stops new particles only; the ones already alive play out their lifetime.
                system.enableEmission = false;
            }
        }

    }
}
