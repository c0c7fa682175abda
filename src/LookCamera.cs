using UnityEngine;

public class LookCamera : MonoBehaviour
{
    public GameObject Camera;

	// Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Turns to face Camera every frame, so Camera must be assigned.
        gameObject.transform.LookAt(Camera.transform.position);
	}
}
