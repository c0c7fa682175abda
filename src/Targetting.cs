/*
 * Moves this object around Parent using player one's right stick and does nothing while the mouse
 * is active. Any nonzero stick input offsets the object by up to 3 units on X and Z, and a centred
 * stick snaps it back onto Parent.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class Targetting : MonoBehaviour
{
    [SerializeField]
    GameObject CursorPlayer1;
    public Transform Parent;
    CanvasScaler Scaler;
    Vector3 direction;
    [SerializeField]
    float DeadArea = 0.1f;
    Camera CameraTarget;

    void Start()
    {
        direction = Parent.position;
        // Looks for a "Main Camera" child of the TargetCenter's parent, which Parent's
        // ControllerJ1 must have.
        CameraTarget = Parent.GetComponent<ControllerJ1>().TargetCenter.transform.parent.FindChild("Main Camera").gameObject.GetComponent<Camera>();
    }

    void Update()
    {
        if (!IsMouseActive.MouseActive)
        {
            // Stick X maps to world X and stick Y to world Z, with height kept from Parent. A
            // stick of (0.5, -1) gives an offset of (1.5, 0, -3).
            if (GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X != 0 || GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y != 0)
                transform.position = new Vector3(Parent.position.x + GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X * 3, Parent.position.y, Parent.position.z + GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y * 3);
            else if (GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X < 0.2f && GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X > -0.2f && GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y < 0.2f && GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y > -0.2f)
                transform.position = Parent.position;
        }
    }

    /// <summary>
    /// Strict open range: with a compare value of 1 and a margin of 0.1, 1.05 is near and 1.1 is
    /// not.
    /// </summary>
    bool IsNear(float MyValue, float MyCompare, float Marge)
    {
        if (MyValue < MyCompare + Marge && MyValue > MyCompare - Marge)
            return true;
        return false;
    }

}
