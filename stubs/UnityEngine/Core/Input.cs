// Stand-in for Unity's Input and KeyCode: holds what the host sets (keys, buttons, axes, mouse).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { F1, F2 }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static readonly List<(string name, bool hold)> queued = new List<(string, bool)>();
        static List<string> releaseNext = new List<string>(), releaseNow = new List<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        static string Key(string name) { return name.Trim().ToLowerInvariant(); }

        static string Key(KeyCode key) { return Key(key.ToString()); }

        /// <summary>Host: down on the next frame, up the frame after.</summary>
        public static void Press(string name) { queued.Add((Key(name), true)); releaseNext.Add(Key(name)); }

        /// <summary>Host: held from the next frame on.</summary>
        public static void Hold(string name) { queued.Add((Key(name), true)); }

        /// <summary>Host: let go on the next frame.</summary>
        public static void Release(string name) { queued.Add((Key(name), false)); }

        /// <summary>Host: an axis keeps this value until set again.</summary>
        public static void SetAxis(string name, float value) { axes[Key(name)] = value; }

        internal static void BeginFrame()
        {
            var before = new HashSet<string>(held);
            foreach (string name in releaseNow) held.Remove(name);
            foreach (var q in queued) { if (q.hold) held.Add(q.name); else held.Remove(q.name); }
            queued.Clear();
            releaseNow = releaseNext;
            releaseNext = new List<string>();
            down = new HashSet<string>(held); down.ExceptWith(before);
            up = new HashSet<string>(before); up.ExceptWith(held);
        }

        internal static void ResetAll()
        {
            held.Clear(); down.Clear(); up.Clear(); queued.Clear(); releaseNext.Clear(); releaseNow.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool anyKey { get { return held.Count > 0; } }

        /// <summary>
        /// Unknown names give 0 or false here, where Unity throws for an axis or button not set up
        /// in its Input Manager; a set axis value also applies at once, without Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(Key(axisName), out float v) ? v : 0f; }

        public static bool GetButton(string buttonName) { return held.Contains(Key(buttonName)); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(Key(buttonName)); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(Key(buttonName)); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(Key(key)); }
        public static bool GetKeyDown(string name) { return down.Contains(Key(name)); }

    }
}
