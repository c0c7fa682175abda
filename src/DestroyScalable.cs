/*
 * After Dying is set, waits m_fDelaiBeforeDestruction seconds, then multiplies the scale by
 * m_fScaleFactor each frame and destroys the object once its x scale falls below
 * ScaleBelowUDestroy.
 */
using UnityEngine;

public class DestroyScalable : MonoBehaviour
{
    [SerializeField]
    private float m_fDelaiBeforeDestruction = 3f;
    private float m_fDelaiActual = 0;
    [SerializeField]
    private float m_fScaleFactor = 0.98f;
    [SerializeField]
    private float ScaleBelowUDestroy = 0.1f;

    public bool Dying = false;

    void Start()
    {

    }

    void Update ()
    {
        if (Dying == true)
        {
            m_fDelaiActual += (1 * Time.deltaTime);

            if (m_fDelaiActual > m_fDelaiBeforeDestruction)
            {
                // At 0.98 per frame, a scale of 1 drops below 0.1 after about 114 frames.
                GetComponent<Transform>().localScale *= m_fScaleFactor;

                if (GetComponent<Transform>().localScale.x < ScaleBelowUDestroy)
                {
                    Destroy(gameObject);
                }
            }
        }	
	}
}
