using UnityEngine;

/// <summary>
/// Component with no behaviour; it only marks or sits on an object.
/// </summary>
public class ExplosionPlayer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
