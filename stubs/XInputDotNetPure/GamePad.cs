// Stand-in for XInputDotNetPure (GamePad, GamePadState, PlayerIndex), written from the game's calls.
using System;
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Pressed, Released }

    public struct GamePadStick
    {
        internal GamePadStick(float x, float y) { X = x; Y = y; }
        public float X { get; }
        public float Y { get; }
    }

    public struct GamePadThumbSticks
    {
        internal GamePadThumbSticks(GamePadStick left, GamePadStick right) { Left = left; Right = right; }
        public GamePadStick Left { get; }
        public GamePadStick Right { get; }
    }

    public struct GamePadTriggers
    {
        internal GamePadTriggers(float left, float right) { Left = left; Right = right; }
        public float Left { get; }
        public float Right { get; }
    }

    public struct GamePadButtons
    {
        private readonly HashSet<string> pressed;
        internal GamePadButtons(HashSet<string> pressed) { this.pressed = pressed; }
        private ButtonState Of(string name) { return pressed != null && pressed.Contains(name) ? ButtonState.Pressed : ButtonState.Released; }
        public ButtonState A { get { return Of("a"); } }
        public ButtonState B { get { return Of("b"); } }
        public ButtonState X { get { return Of("x"); } }
        public ButtonState Y { get { return Of("y"); } }
        public ButtonState Start { get { return Of("start"); } }
        public ButtonState Back { get { return Of("back"); } }
        public ButtonState LeftShoulder { get { return Of("leftshoulder"); } }
        public ButtonState RightShoulder { get { return Of("rightshoulder"); } }
        public ButtonState LeftStick { get { return Of("leftstick"); } }
        public ButtonState RightStick { get { return Of("rightstick"); } }
    }

    public struct GamePadDPad
    {
        private readonly HashSet<string> pressed;
        internal GamePadDPad(HashSet<string> pressed) { this.pressed = pressed; }
        private ButtonState Of(string name) { return pressed != null && pressed.Contains(name) ? ButtonState.Pressed : ButtonState.Released; }
        public ButtonState Up { get { return Of("up"); } }
        public ButtonState Down { get { return Of("down"); } }
        public ButtonState Left { get { return Of("left"); } }
        public ButtonState Right { get { return Of("right"); } }
    }

    /// <summary>A snapshot of one pad; a disconnected pad reads all zero and released.</summary>
    public struct GamePadState
    {
        internal GamePadState(bool connected, GamePadThumbSticks sticks, GamePadTriggers triggers, HashSet<string> pressed)
        {
            IsConnected = connected;
            ThumbSticks = sticks;
            Triggers = triggers;
            Buttons = new GamePadButtons(pressed);
            DPad = new GamePadDPad(pressed);
        }

        public bool IsConnected { get; }
        public GamePadThumbSticks ThumbSticks { get; }
        public GamePadTriggers Triggers { get; }
        public GamePadButtons Buttons { get; }
        public GamePadDPad DPad { get; }
    }

    /// <summary>
    /// Four pad slots that the host connects and moves (Connect, SetStick, SetButton, SetTrigger);
    /// the game reads them with GetState and its SetVibration calls are recorded (LastVibration).
    /// </summary>
    public static class GamePad
    {
        private sealed class Pad
        {
            public bool connected;
            public float lx, ly, rx, ry, lt, rt;
            public readonly HashSet<string> pressed = new HashSet<string>();
            public float vibrationLeft, vibrationRight;
        }

        private static readonly string[] ButtonNames =
        {
            "a", "b", "x", "y", "start", "back", "leftshoulder", "rightshoulder", "leftstick", "rightstick",
            "up", "down", "left", "right",
        };

        private static readonly Pad[] pads = { new Pad(), new Pad(), new Pad(), new Pad() };

        private static Pad PadOf(PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            if (i < 0 || i >= pads.Length) throw new ArgumentOutOfRangeException("playerIndex");
            return pads[i];
        }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            Pad pad = PadOf(playerIndex);
            if (!pad.connected) return new GamePadState(false, new GamePadThumbSticks(), new GamePadTriggers(), null);
            return new GamePadState(true,
                new GamePadThumbSticks(new GamePadStick(pad.lx, pad.ly), new GamePadStick(pad.rx, pad.ry)),
                new GamePadTriggers(pad.lt, pad.rt),
                new HashSet<string>(pad.pressed));
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            Pad pad = PadOf(playerIndex);
            pad.vibrationLeft = Clamp(leftMotor, 0f, 1f);
            pad.vibrationRight = Clamp(rightMotor, 0f, 1f);
        }

        // ---- Host side ----

        /// <summary>Plugs a pad in or out. Unplugging releases everything on it.</summary>
        public static void Connect(PlayerIndex playerIndex, bool connected)
        {
            Pad pad = PadOf(playerIndex);
            pad.connected = connected;
            if (!connected)
            {
                pad.lx = pad.ly = pad.rx = pad.ry = pad.lt = pad.rt = 0f;
                pad.pressed.Clear();
            }
        }

        /// <summary>Sets the left (or right) thumbstick, each axis clamped to -1..1.</summary>
        public static void SetStick(PlayerIndex playerIndex, bool left, float x, float y)
        {
            Pad pad = PadOf(playerIndex);
            x = Clamp(x, -1f, 1f);
            y = Clamp(y, -1f, 1f);
            if (left) { pad.lx = x; pad.ly = y; }
            else { pad.rx = x; pad.ry = y; }
        }

        /// <summary>
        /// Presses or releases a button by name (any case): A, B, X, Y, Start, Back, LeftShoulder,
        /// RightShoulder, LeftStick, RightStick, or the DPad's Up, Down, Left, Right.
        /// </summary>
        public static void SetButton(PlayerIndex playerIndex, string name, bool pressed)
        {
            string key = name == null ? string.Empty : name.ToLowerInvariant();
            if (Array.IndexOf(ButtonNames, key) < 0) throw new ArgumentException("Unknown gamepad button: " + name);
            Pad pad = PadOf(playerIndex);
            if (pressed) pad.pressed.Add(key);
            else pad.pressed.Remove(key);
        }

        /// <summary>Sets the left (or right) trigger, clamped to 0..1.</summary>
        public static void SetTrigger(PlayerIndex playerIndex, bool left, float value)
        {
            Pad pad = PadOf(playerIndex);
            value = Clamp(value, 0f, 1f);
            if (left) pad.lt = value;
            else pad.rt = value;
        }

        /// <summary>The motor speeds the game last set on this pad.</summary>
        public static (float left, float right) LastVibration(PlayerIndex playerIndex)
        {
            Pad pad = PadOf(playerIndex);
            return (pad.vibrationLeft, pad.vibrationRight);
        }

        /// <summary>All pads unplugged and still, no vibration recorded (a fresh start for a test).</summary>
        public static void Reset()
        {
            for (int i = 0; i < pads.Length; i++) pads[i] = new Pad();
        }

        private static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    }
}
