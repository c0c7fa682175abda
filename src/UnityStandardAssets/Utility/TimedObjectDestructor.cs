/*
 * Destroys its own GameObject m_TimeOut seconds after Awake. If m_DetachChildren is set, it
 * detaches the children first so they are not destroyed with it.
 */
using UnityEngine;


namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1f;


        private void Awake()
        {
            // Invoke finds DestroyNow by its string name, so renaming that method stops the timer
            // from firing.
            Invoke("DestroyNow", m_TimeOut);
        }

        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
