/*
 * Forces this object's rotation to point straight down at the end of every frame.
 */
using UnityEngine;
public class MiniMapCam : MonoBehaviour
{

    void LateUpdate()
    {
        transform.eulerAngles = new Vector3(90, 0, 0);
    }

}
