/*
 * Rotates the object every frame by the x, y and z degrees set in the inspector.
 */
using UnityEngine;

public class TurnAround : MonoBehaviour
{
    [SerializeField]
    private float x;
    [SerializeField]
    private float y;
    [SerializeField]
    private float z;

    void Start ()
    {
	
	}

    void Update()
    {
        transform.Rotate(x, y, z);
    }
}
