/*
 * Places this marker like Target does, but from player two's left stick. Any non-zero stick
 * offsets the marker from Parent by the stick value times 3 on X and Z; otherwise it returns onto
 * Parent.
 */
using UnityEngine;

public class Target2 : MonoBehaviour
{
    public Transform Parent;
    [SerializeField]
    private float DeadArea = 0.1f;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // No dead zone is applied here, so any non-zero axis counts as input, even slight drift.
        if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.X != 0 || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.Y != 0)
        {
            transform.position = new Vector3(Parent.position.x + XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.X * 3, Parent.position.y, Parent.position.z + XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.Y * 3);
        }
        else if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.X < 0.2f || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.X > -0.2f || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.Y < 0.2f || XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.Two).ThumbSticks.Left.Y > -0.2f)
        {
            // This is reached only when both axes are exactly zero, because the else-if test holds
            // for every stick value.
            transform.position = Parent.position;
        }

    }
}
