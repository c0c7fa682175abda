using UnityEngine;
using UnityEngine.UI;

public class FPSonAndroid : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Rate is based on the last frame only, so the shown value jumps and is not averaged.
        GetComponent<Text>().text = "fps : " + (1.0f / Time.deltaTime);
    }
}
