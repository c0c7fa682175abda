using UnityEngine;

public class GoBackToMenu : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GoBackMenu ()
	{
		// Loads the scene at build index 0.
		Application.LoadLevel (0);
	}
}
