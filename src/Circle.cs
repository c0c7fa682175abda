using UnityEngine;

public class Circle : MonoBehaviour
{
    public float fSpeed = 1;
    public bool bHaveToDestroy = false;

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        // Turns fSpeed degrees per frame around X; a timeScale of zero stops it.
        gameObject.transform.Rotate(fSpeed * Time.timeScale, 0, 0);
    }
}
