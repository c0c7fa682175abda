using UnityEngine;

public class BeOnMyTop : MonoBehaviour
{

    public GameObject WhoDoIhaveToStayOn;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Follows the target's position two units higher every frame and leaves rotation
	    // unchanged.
	    gameObject.transform.position = new Vector3(WhoDoIhaveToStayOn.transform.position.x,
	        WhoDoIhaveToStayOn.transform.position.y + 2, WhoDoIhaveToStayOn.transform.position.z);
	}
}
