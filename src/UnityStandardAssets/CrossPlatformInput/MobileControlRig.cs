/*
 * Activates every direct child of this object whenever it is enabled, in edit mode too, and at
 * Start creates an EventSystem with standalone and touch input modules if the scene has none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {

        private void OnEnable()
        {
            CheckEnableControlRig();
        }

        private void Start()
        {
            var genericInput = FindObjectOfType<EventSystem>();
            if (genericInput == null)
            {
                GameObject esObj = new GameObject("EventSystem");
                esObj.AddComponent<EventSystem>();
                esObj.AddComponent<StandaloneInputModule>();
                esObj.AddComponent<TouchInputModule>();
            }
        }


        private void CheckEnableControlRig()
        {
            // Always passes true, so this path activates the children and never deactivates them.
            EnableControlRig(true);
        }


        private void EnableControlRig(bool enabled)
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
