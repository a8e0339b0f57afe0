// Stand-in for Unity's immediate-mode GUILayout (Label, Button) and GUILayoutOption, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public class GUILayout
    {
        // What OnGUI drew: labels as their text, buttons as "[text]". The host prints it and clears it each frame.
        public static readonly List<string> Lines = new List<string>();

        // Button texts the host clicked that no GUILayout.Button call has answered yet.
        private static readonly List<string> clicks = new List<string>();

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Lines.Add(text);
        }

        // True once, on the next pass that draws a button of this text after the host clicked it.
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Lines.Add("[" + text + "]");
            int i = clicks.IndexOf(text);
            if (i < 0) return false;
            clicks.RemoveAt(i);
            return true;
        }

        // Host: click the GUILayout button of this text.
        public static void Click(string text)
        {
            clicks.Add(text);
        }
    }
}
