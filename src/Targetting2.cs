/*
 * Same stick-driven positioning as Targetting, for player two. The pad index comes from
 * ControllerJ2.J2PlayerIndex cast to PlayerIndex, and the mouse is not checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Targetting2 : MonoBehaviour
{
    [SerializeField]
    GameObject CursorPlayer2;
    public Transform Parent;
    CanvasScaler Scaler;
    Camera CameraTarget;
    [SerializeField]
    float DeadArea = 0.1f;

    void Start()
    {
        // Looks for a child named "Main Camera j2" under the TargetCenter's parent of Parent's
        // ControllerJ2.
        CameraTarget = Parent.GetComponent<ControllerJ2>().TargetCenter.transform.parent.FindChild("Main Camera j2").gameObject.GetComponent<Camera>();
    }

    void Update()
    {
        // Any nonzero right-stick axis places the object 3 units per stick unit from Parent on X
        // and Z. Otherwise the object returns to Parent. The pad state is read again on each axis
        // access.
        if (XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.X != 0 || XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.Y != 0)
            transform.position = new Vector3(Parent.position.x + XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.X * 3, Parent.position.y, Parent.position.z + XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.Y * 3);
        else if (XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.X < 0.2f && XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.X > -0.2f && XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.Y < 0.2f && XInputDotNetPure.GamePad.GetState((XInputDotNetPure.PlayerIndex)ControllerJ2.J2PlayerIndex).ThumbSticks.Right.Y > -0.2f)
            transform.position = Parent.position;
    }

    /// <summary>
    /// Strict open range: with a compare value of 0 and a margin of 0.2, -0.1 is near and 0.2 is
    /// not.
    /// </summary>
    bool IsNear(float MyValue, float MyCompare, float Marge)
    {
        if (MyValue < MyCompare + Marge && MyValue > MyCompare - Marge)
            return true;
        return false;
    }

}
