using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class FireLight : MonoBehaviour
    {
        private float m_Rnd;                            // random number to seed the perlin noise used for lighting flicker
        private Light m_Light;                          // the fire light

        private bool m_Burning = true;                  // is the fire burning or extinguished

        private void Start()
        {
            // A random offset from 0 to 100 puts each fire in its own area of the noise, so
            // several fires flicker out of step.
            m_Rnd = Random.value*100;
            m_Light = GetComponent<Light>();
        }


        private void Update()
        {
            // flicker light intensity and position (based on perlin noise)
            if (m_Burning)
            {
                // PerlinNoise gives roughly 0 to 1, so intensity stays near 0 to 2.
                m_Light.intensity = 2f*Mathf.PerlinNoise(m_Rnd + Time.time, m_Rnd + 1 + Time.time*1f);
                var x = Mathf.PerlinNoise(m_Rnd + Time.time*2f, m_Rnd + 1 + Time.time*2f) - 0.5f;
                var y = Mathf.PerlinNoise(m_Rnd + 2 + Time.time*2f, m_Rnd + 3 +Time.time*2f) - 0.5f;
                var z = Mathf.PerlinNoise(m_Rnd + 4 + Time.time*2f, m_Rnd + 5 +Time.time*2f) - 0.5f;
                // Each axis is noise minus 0.5, so the light drifts about half a unit around a
                // point one unit above its parent.
                transform.localPosition = Vector3.up + new Vector3(x, y, z)*1f;
            }
        }


        public void Extinguish()    // helper function that extinguishes the fire light when the extinguisher hits
        {
            m_Burning = false;
            m_Light.enabled = false;
        }
    }
}
