// Stand-in for the Standard Assets image effect ContrastEnhance: a camera component that keeps its settings and renders nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ContrastEnhance : MonoBehaviour
    {
        public float intensity;
    }
}
