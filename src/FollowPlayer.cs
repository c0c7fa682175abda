/*
 * Keeps this object at the Player object's position plus the serialized (x, y, z) offset,
 * refreshed each physics step.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {
    public GameObject Player;
    [SerializeField]private float x;
    [SerializeField]private float y;
    [SerializeField]private float z;


	// Use this for initialization
    void Start () {
		
	}

    void FixedUpdate()
    {
        transform.position = new Vector3(Player.transform.position.x + x, Player.transform.position.y + y, Player.transform.position.z + z);
    }
}
