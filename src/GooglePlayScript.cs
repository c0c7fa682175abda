using UnityEngine;

/// <summary>
/// Empty behaviour; putting it on an object changes nothing.
/// </summary>
public class GooglePlayScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
