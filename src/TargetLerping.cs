/*
 * Each frame, moves a fixed fraction (TargettingSpeed) of the remaining gap toward TargetIFollow.
 * From 10 units away it ends 8.6 away after one frame.
 */
using UnityEngine;

public class TargetLerping : MonoBehaviour
{
    [SerializeField]
    GameObject TargetIFollow;
    [SerializeField]
    float TargettingSpeed = 0.14f;
    void Start()
    {
        
    }
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, TargetIFollow.transform.position, TargettingSpeed);
    }
}
