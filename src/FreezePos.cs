using UnityEngine;

/// <summary>
/// Keeps this interface element over its parent on x and z while its own height stays put.
/// </summary>
public class FreezePos : MonoBehaviour
{

    RectTransform rect;
    // Use this for initialization
    void Start ()
    {
        rect = GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Rewritten every frame, so any movement of the parent is followed at once.
        rect.position = new Vector3(rect.parent.position.x, rect.position.y, rect.parent.position.z);
    }
}
