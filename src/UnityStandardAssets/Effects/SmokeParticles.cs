using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class SmokeParticles : MonoBehaviour
    {
        // simple script to make sure the extinguish sound effect is a randomly chosen clip so that
        // if there are multiple fires the effect sounds different each time
        public AudioClip[] extinguishSounds;                    // an array of sounds to choose from


        /// <summary>
        /// Int Random.Range excludes the upper bound, so every clip can be chosen; the array must
        /// hold at least one clip.
        /// </summary>
        private void Start()
        {
            // play a randomly chosen extinguish sound
            GetComponent<AudioSource>().clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
            GetComponent<AudioSource>().Play();
        }

    }
}
