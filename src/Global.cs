using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Both callbacks are empty, so this component does nothing itself.
/// </summary>
public class Global : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
    }
}
