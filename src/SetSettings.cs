using UnityEngine;

/// <summary>
/// Has no behaviour; Start is empty.
/// </summary>
public class SetSettings : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
    }
}
