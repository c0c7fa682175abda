/*
 * Places this marker around Parent from player one's left stick, read through XInputDotNetPure.
 * While the stick is off centre, the marker is offset by up to 3 units on X and Z; otherwise it
 * sits on Parent.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public Transform Parent;
    private Vector3 direction;

    [SerializeField]
    private float DeadArea = 0.1f;
	// Use this for initialization
	void Start ()
    {
        direction = Parent.transform.position;
    }
	
	// Update is called once per frame
	void Update () 
    {

        // The test is for exact zero, so even slight drift counts as input; the gamepad state is
        // read fresh for each axis.
        if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.X != 0 || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.Y != 0)
        {
            // For example, stick X 0.5 and Y -1 put the marker 1.5 units along X and 3 units back
            // along Z from Parent, at Parent's height.
            transform.position = new Vector3(Parent.position.x + XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.X * 3, Parent.position.y, Parent.position.z + XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.Y * 3);
        }
        else if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.X < 0.2f || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.X > -0.2f || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.Y < 0.2f || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).ThumbSticks.Left.Y > -0.2f)
        {
            // The else-if test above holds for any stick value, so this runs whenever both axes
            // are exactly zero.
            transform.position = Parent.position;
        }

	}


    /// <summary>
    /// Returns true only when MyValue lies strictly within Marge of MyCompare: 1.05 against 1 with
    /// a margin of 0.1 is near, but 1.2 is not.
    /// </summary>
    bool IsNear(float MyValue, float MyCompare, float Marge)
    {
        if (MyValue < MyCompare + Marge && MyValue > MyCompare - Marge)
        {
            return true;
        }
        return false;
    }
}
