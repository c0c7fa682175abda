/*
 * Each frame, points the object's forward the same way as the main camera.
 */
using UnityEngine;

public class WatchCamUI : MonoBehaviour
{

	void Start()
    {
	}

	void Update()
    {
        transform.LookAt((transform.position + Camera.main.transform.forward));
    }


}
