/*
 * While this component is enabled, every Image and Text on its descendants is switched off, and
 * disabling the component switches them all back on, including any that were off before. Both
 * helpers walk the hierarchy depth-first by recursion and begin at the children, so components on
 * this object itself are never touched.
 */
using UnityEngine;
using XInputDotNetPure;
using UnityEngine.UI;

public class DisableImages : MonoBehaviour {

    void OnEnable()
    {
        DisableImage(transform);
    }

    void OnDisable()
    {
        EnableImage(transform);
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Each child's whole subtree is finished before the loop moves to the next sibling.
    /// </summary>
    private void DisableImage(Transform _transform)
    {
        for(int i = 0; i < _transform.childCount; ++i)
        {
            if(_transform.GetChild(i).GetComponent<Image>() != null)
            {
                _transform.GetChild(i).GetComponent<Image>().enabled = false;
            }

            if(_transform.GetChild(i).GetComponent<Text>() != null)
            {
                _transform.GetChild(i).GetComponent<Text>().enabled = false;
            }
            DisableImage(_transform.GetChild(i));
        }
    }

    private void EnableImage(Transform _transform)
    {
        for (int i = 0; i < _transform.childCount; ++i)
        {
            if (_transform.GetChild(i).GetComponent<Image>() != null)
            {
                _transform.GetChild(i).GetComponent<Image>().enabled = true;
            }

            if (_transform.GetChild(i).GetComponent<Text>() != null)
            {
                _transform.GetChild(i).GetComponent<Text>().enabled = true;
            }
            EnableImage(_transform.GetChild(i));
        }
    }
}
