/*
 * Turns this RectTransform to face a camera every frame. It keeps fetching that camera from
 * ControllerJ1's static fields, chosen by m_iNumJoueur, until one is found.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    [SerializeField]
    private GameObject CameraMain;
    [SerializeField]
    private int m_iNumJoueur;
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if (CameraMain != null)
        {
            GetComponent<RectTransform>().LookAt(CameraMain.transform.position);       
        }
        // The fetch runs after the facing step, so the first frame only stores the camera and the
        // turn starts on the next frame. A player number other than 1 or 2 never finds a camera.
        if (CameraMain == null)
        {
            if (m_iNumJoueur == 1)
            {
                CameraMain = ControllerJ1.static_MainCameJ1;
            }
            if (m_iNumJoueur == 2)
            {
                CameraMain = ControllerJ1.static_MainCameJ2;
            }
        }
       
        

    }

}
