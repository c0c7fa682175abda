// Stand-in for the XInputDotNetPure gamepad library: each pad's state as the host last set it, and the vibration last asked for.
using System;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One = 0, Two = 1, Three = 2, Four = 3 }

    public enum ButtonState { Pressed = 0, Released = 1 }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            float x, y;
            public StickValue(float x, float y) { this.x = Math.Clamp(x, -1f, 1f); this.y = Math.Clamp(y, -1f, 1f); }
            public float X => x;
            public float Y => y;
        }

        StickValue left, right;
        public GamePadThumbSticks(StickValue left, StickValue right) { this.left = left; this.right = right; }
        public StickValue Left => left;
        public StickValue Right => right;
    }

    public struct GamePadTriggers
    {
        float left, right;
        public GamePadTriggers(float left, float right) { this.left = Math.Clamp(left, 0f, 1f); this.right = Math.Clamp(right, 0f, 1f); }
        public float Left => left;
        public float Right => right;
    }

    // Kept as "is pressed" flags so that a default value has every button released.
    public struct GamePadButtons
    {
        bool a, b, start, back, leftShoulder;
        public GamePadButtons(bool a = false, bool b = false, bool start = false, bool back = false, bool leftShoulder = false)
        {
            this.a = a; this.b = b; this.start = start; this.back = back; this.leftShoulder = leftShoulder;
        }
        static ButtonState S(bool pressed) => pressed ? ButtonState.Pressed : ButtonState.Released;
        public ButtonState A => S(a);
        public ButtonState B => S(b);
        public ButtonState Start => S(start);
        public ButtonState Back => S(back);
        public ButtonState LeftShoulder => S(leftShoulder);
    }

    // default(GamePadState) is a disconnected pad: sticks and triggers 0, every button released.
    public struct GamePadState
    {
        bool connected;
        GamePadThumbSticks sticks;
        GamePadTriggers triggers;
        GamePadButtons buttons;

        public GamePadState(bool isConnected = true, float leftX = 0, float leftY = 0, float rightX = 0, float rightY = 0,
            float leftTrigger = 0, float rightTrigger = 0, GamePadButtons buttons = default)
        {
            connected = isConnected;
            sticks = new GamePadThumbSticks(new GamePadThumbSticks.StickValue(leftX, leftY), new GamePadThumbSticks.StickValue(rightX, rightY));
            triggers = new GamePadTriggers(leftTrigger, rightTrigger);
            this.buttons = buttons;
        }

        public bool IsConnected => connected;
        public GamePadThumbSticks ThumbSticks => sticks;
        public GamePadTriggers Triggers => triggers;
        public GamePadButtons Buttons => buttons;
    }

    public static class GamePad
    {
        static readonly GamePadState[] states = new GamePadState[4];
        static readonly (float left, float right)[] vibrations = new (float, float)[4];

        public static GamePadState GetState(PlayerIndex playerIndex) => states[(int)playerIndex];
        /// <summary>
        /// Only records the request for the host to read back; the library sends it to the pad's
        /// motors.
        /// </summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) => vibrations[(int)playerIndex] = (leftMotor, rightMotor);

        // Host side: what the device reports, and what the game last asked it to do.
        public static void SetState(PlayerIndex playerIndex, GamePadState state) => states[(int)playerIndex] = state;
        public static (float left, float right) GetVibration(PlayerIndex playerIndex) => vibrations[(int)playerIndex];
        public static void Reset() { Array.Clear(states); Array.Clear(vibrations); }
    }
}
