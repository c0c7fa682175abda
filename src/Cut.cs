/*
 * Spins the object about its Y axis by SpeedRotation degrees each frame.
 */
using UnityEngine;

public class Cut : MonoBehaviour
{
    public float SpeedRotation = 2;

    void Start()
    {
	
	}
  
  	void Update()
    {
        transform.Rotate(0, SpeedRotation, 0);
	}
}
