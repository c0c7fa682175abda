/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class collider : MonoBehaviour
{
    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
