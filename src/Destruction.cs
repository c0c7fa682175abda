/*
 * Destroys its GameObject once more than LaunchTime seconds, default 5, have passed since Awake
 * ran.
 */
using UnityEngine;

public class Destruction : MonoBehaviour {
    
    float creationTime;
    public float LaunchTime = 5;

    void Awake()
    {
        creationTime = Time.time;
    }

    void Update()
    {
        if (Time.time > creationTime + LaunchTime)
        {
            Destroy(this.gameObject);
        }
    }
}
