/*
 * Moves the object forward along its facing at speedForward units per second, once per physics
 * step.
 */
using UnityEngine;

public class Speed : MonoBehaviour
{
    public float speedForward = 3f;

	void Start ()
    {

	}

    void FixedUpdate()
    {
        transform.position = transform.position + transform.forward * speedForward * Time.deltaTime;
    }
}
