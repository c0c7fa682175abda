using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class InputAxisScrollbar : MonoBehaviour
    {
        public string axis;              // The name of the axis that is being set by the Slider


        private void Update()
        {
        }

        public void HandleInput(float value)
        {
            // Maps the 0..1 scrollbar value to -1..1: 0 gives -1, 0.5 gives 0, 1 gives 1.
            CrossPlatformInputManager.SetAxis(axis, (value * 2f) - 1f);
        }
    }
}
