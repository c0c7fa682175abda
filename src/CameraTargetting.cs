/*
 * Turns this camera smoothly toward Player1: each ShouldUpdate moves TargetCam onto the player,
 * aims the helper CamLerpage at it, then lerps this rotation toward the helper's.
 */
using UnityEngine;
public class CameraTargetting : MonoBehaviour
{
    public GameObject Player1;
    public GameObject TargetCam;
    public GameObject CamLerpage; 
    Vector3 Center;
    [SerializeField]
    private float SpeedLerpCamera = 0.2f;

    
    void Start()
    {

    }
    public void ShouldUpdate()
    {
        TargetCam.transform.position = Player1.transform.position;
        CamLerpage.transform.LookAt(TargetCam.transform.position);
        // At 0.2 each call closes about a fifth of the remaining gap, so the speed depends on the
        // call rate.
        transform.rotation = Quaternion.Lerp(transform.rotation, CamLerpage.transform.rotation, SpeedLerpCamera); 
    }
}
