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
        internal GamePadTriggers(float right) { Right = right; }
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
        public ButtonState RightShoulder { get { return Of("rightshoulder"); } }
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
        }

        public bool IsConnected { get; }
        public GamePadThumbSticks ThumbSticks { get; }
        public GamePadTriggers Triggers { get; }
        public GamePadButtons Buttons { get; }
    }

    /// <summary>
    /// Four pad slots that the host connects and moves (Connect, SetStick, SetButton, SetTrigger);
    /// the game reads them with GetState; SetVibration has no motors to drive.
    /// </summary>
    public static class GamePad
    {
        private sealed class Pad
        {
            public bool connected;
            public float lx, ly, rx, ry, rt;
            public readonly HashSet<string> pressed = new HashSet<string>();
        }

        private static readonly string[] ButtonNames =
        {
            "a", "b", "x", "y", "start", "rightshoulder",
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
                new GamePadTriggers(pad.rt),
                new HashSet<string>(pad.pressed));
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) { }

        // ---- Host side ----

        /// <summary>Plugs a pad in or out. Unplugging releases everything on it.</summary>
        public static void Connect(PlayerIndex playerIndex, bool connected)
        {
            Pad pad = PadOf(playerIndex);
            pad.connected = connected;
            if (!connected)
            {
                pad.lx = pad.ly = pad.rx = pad.ry = pad.rt = 0f;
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
        /// Presses or releases a button by name (any case): A, B, X, Y, Start, RightShoulder.
        /// </summary>
        public static void SetButton(PlayerIndex playerIndex, string name, bool pressed)
        {
            string key = name == null ? string.Empty : name.ToLowerInvariant();
            if (Array.IndexOf(ButtonNames, key) < 0) throw new ArgumentException("Unknown gamepad button: " + name);
            Pad pad = PadOf(playerIndex);
            if (pressed) pad.pressed.Add(key);
            else pad.pressed.Remove(key);
        }

        /// <summary>Sets the right trigger, clamped to 0..1 (the game reads no left trigger).</summary>
        public static void SetTrigger(PlayerIndex playerIndex, bool left, float value)
        {
            Pad pad = PadOf(playerIndex);
            if (!left) pad.rt = Clamp(value, 0f, 1f);
        }

        /// <summary>All pads unplugged and still (a fresh start for a test).</summary>
        public static void Reset()
        {
            for (int i = 0; i < pads.Length; i++) pads[i] = new Pad();
        }

        private static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    }
}
