using UnityEngine;

public class StayUp : MonoBehaviour {

    /// <summary>
    /// The Euler angles at the start (Used to remember to wich direction we have to look).
    /// </summary>
    private Vector3 eulerBeginning;

	// Use this for initialization
	void Start () {
        eulerBeginning = transform.eulerAngles;
	}
	
	// FixedUpdate is called at a fixed interval
	void FixedUpdate () {
	    // Puts back the starting world rotation every physics step, which cancels turning by the
	    // parent or by physics.
	    transform.eulerAngles = eulerBeginning;
	}
}
