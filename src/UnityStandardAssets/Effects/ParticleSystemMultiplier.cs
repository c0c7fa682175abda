using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // this is a helper script which helps modify the overall scale of the particle system & makes it easier to set values in the inspector

        public float multiplier = 1;
        

        private void Start()
        {
            // multiply the size, speed and lifetime of the particle system by the multiplier 
            ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
            {
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Lifetime moves only halfway toward the multiplier: a multiplier of 3 scales
                // lifetime by 2.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                // Clearing and restarting drops particles that were spawned at the old scale.
                system.Clear();
                system.Play();
            }
        }
    }
}
