/*
 * Keeps Child hidden from Awake until the first trigger contact with a Wall-tagged collider, then
 * shows it once; bCreated blocks repeats.
 */
using UnityEngine;

public class ShowMyChild : MonoBehaviour
{
    float creationTime;
    public float LaunchTime = 8;

    public GameObject Child;
    public bool bCreated = false;

    void Awake()
    {
        Child.SetActive(false);
        bCreated = false;
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Wall" && !bCreated)
        {
            Child.SetActive(true);
            bCreated = true;
        }
    }
}
