/*
 * Moves this camera toward the Target on each ShouldUpdate call, with a per-call Slerp step of
 * SpeedCam.
 */
using UnityEngine;
public class CameraMovement : MonoBehaviour
{
    public GameObject Target;
    public GameObject Player1;
    public float SpeedCam = 0.04f;
    public float SpeedCamProche = 0.12f;
    private Vector3 InitialDecallage;
    public GameObject[] PositionsDistance;

    void Start()
    {
        // This stores the whole starting world position, so the goal is Target plus this position
        // plus the first PositionsDistance local offset.
        InitialDecallage = transform.position;
    }

    public void ShouldUpdate()
    {

        transform.position = Vector3.Slerp(transform.position, Target.transform.position + InitialDecallage + PositionsDistance[0].transform.localPosition, SpeedCam);
        
    }

}
