/*
 * Holds shared static state: stick-motion flags, volumes, victory and defeat flags, brightness,
 * contrast and the pvp mode. Any script can read or write these fields without a reference to this
 * component. Update polls XInput pads One and Two every frame and rewrites the four stick flags.
 * Fields that this class never assigns keep their default until another script sets them.
 */
using UnityEngine;
using XInputDotNetPure; // Required in C#

public class Statics : MonoBehaviour
{
    /// <summary>
    /// These flags are written only by Update below, so they go stale if no Statics component is
    /// active.
    /// </summary>
    public static bool IsLeftStick1Moving = false, IsRightStick1Moving = false;
    public static bool IsLeftStick2Moving = false, IsRightStick2Moving = false;
    /// <summary>
    /// No value is assigned here, so all three are 0 until another script sets them.
    /// </summary>
    public static float VolumeGeneral, VolumeMusique, VolumeSound;
    public static bool Victoire, Defaite;


    [Range(0.0f, 1.0f)]
    public static float Luminosite;

    [Range(0.0f, 1.0f)]
    public static float Contraste;

    public static bool pvp;

    public static bool victoirej1;
    public static bool victoirej2;

    // Start is called before the first frame update
    void Start()
    {
        // pvp goes back to false each time an instance of this component starts, which discards
        // any value set before then.
        pvp = false;
    }

    // Update is called once per frame
    void Update()
    {
        #region JoueurN1

        // Each axis is tested on its own, giving a square dead zone. For example, X = 0.15 and Y =
        // 0.15 counts as still, while X = 0.25 and Y = 0 counts as moving. An axis at exactly ±0.2
        // does not count, because the comparisons are strict.
        if (GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0.2f ||
            GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < -0.2f ||
            GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0.2f ||
            GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < -0.2f)
            IsLeftStick1Moving = true;
        else
            IsLeftStick1Moving = false;


        if (GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X > 0.2f ||
            GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X < -0.2f ||
            GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y > 0.2f ||
            GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y < -0.2f)
            IsRightStick1Moving = true;
        else
            IsRightStick1Moving = false;

        #endregion

        #region JoueurN2

        // Player 2 uses the same ±0.2 per-axis thresholds, read from PlayerIndex.Two.
        if (GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X > 0.2f ||
            GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X < -0.2f ||
            GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y > 0.2f ||
            GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y < -0.2f)
            IsLeftStick2Moving = true;
        else
            IsLeftStick2Moving = false;


        if (GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X > 0.2f ||
            GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X < -0.2f ||
            GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y > 0.2f ||
            GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y < -0.2f)
            IsRightStick2Moving = true;
        else
            IsRightStick2Moving = false;

        #endregion
    }
}
