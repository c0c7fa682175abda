using UnityEngine;

public class TurnEverytime : MonoBehaviour
{
    public float fSpeed = 1;

    // Use this for initialization
    void Start()
    {

    }

    // FixedUpdate is called at a fixed interval
    void FixedUpdate()
    {
        // Turns fSpeed degrees around Y each physics step; a timeScale of zero stops it.
        gameObject.transform.Rotate(0, fSpeed * Time.timeScale, 0);
    }
}
