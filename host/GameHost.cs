// The host's commands: the input a player gives, the frames that pass, and the screen as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

namespace Host
{
    /// <summary>
    /// Runs the game from text commands and reads its screen back as text. Boot must come first: it
    /// resets PlayerLoop and GamePad, registers the scenes, loads scene 0 and steps one frame. Run
    /// parses one command line and applies it to the scripted keyboard, the gamepad or the UI, then
    /// steps a frame so the game acts on the input before the next command. Frames is the only code
    /// that steps the loop, and it clears GUILayout.Lines before each step, so Click's fallback and
    /// Show only see what the last frame drew. Stepping stops as soon as PlayerLoop.QuitRequested
    /// is set.
    /// </summary>
    public static class GameHost
    {
        /// <summary>
        /// Numbers in commands are parsed with the invariant culture, so "0.5" reads the same under
        /// any machine locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Registers the scenes, loads scene 0 and runs its first frame.</summary>
        public static void Boot()
        {
            PlayerLoop.Reset();
            GamePad.Reset();
            Scenes.Register();
            PlayerLoop.LoadSceneNow(0);
            Frames(1);
        }

        public static void Frames(int count)
        {
            // The loop ends early once a frame asks to quit, and the remaining frames are skipped.
            // A count of zero or less runs no frame.
            for (int i = 0; i < count && !PlayerLoop.QuitRequested; i++)
            {
                // The list is cleared before each step, so afterwards it holds only the
                // immediate-mode GUI lines of the frame just run.
                GUILayout.Lines.Clear();
                PlayerLoop.Step();
            }
        }

        /// <summary>
        /// Seconds are rounded to a whole number of frames. For example, with a FrameStep of 0.02,
        /// a wait of 0.5 s runs 25 frames. A wait shorter than half a step runs none.
        /// </summary>
        public static void Wait(float seconds) { Frames((int)Math.Round(seconds / PlayerLoop.FrameStep)); }

        /// <summary>Runs one command; false on quit. Input commands are followed by one frame (a press by two: down, then up).</summary>
        public static bool Run(string line, TextWriter output)
        {
            // Empty entries are dropped, so repeated spaces do not produce empty words.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are comments: they succeed without running a
            // frame.
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            // rest is everything after the command word with inner spaces kept, so object names
            // that contain spaces reach Click and Find intact.
            string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
            switch (w[0])
            {
                case "quit": return false;
                case "show": output.Write(Show()); return true;
                // wait and frames return here, so they do not get the extra frame that follows the
                // switch.
                case "wait": Wait(float.Parse(w[1], Inv)); return !PlayerLoop.QuitRequested;
                case "frames": Frames(int.Parse(w[1], Inv)); return !PlayerLoop.QuitRequested;
                case "click": if (!Click(rest)) output.WriteLine("no button " + rest); break;
                case "type":
                    // The text is rest with the field name cut off the front. "type NameInput Ann
                    // Lee" gives the field NameInput and the text "Ann Lee".
                    string field = w[1], text = rest.Substring(field.Length).Trim();
                    if (!Type(field, text)) output.WriteLine("no input field " + field);
                    break;
                case "select":
                    GameObject target = GameObject.Find(rest);
                    // Unity's bool conversion on the GameObject is false when Find returned
                    // nothing.
                    if (target && target.GetComponent<Selectable>() != null) target.GetComponent<Selectable>().Select();
                    else output.WriteLine("nothing to select named " + rest);
                    break;
                // One frame runs here with the press applied, then the shared Frames(1) below runs
                // a second one. That gives the two frames the summary describes.
                case "press": UnityEngine.Input.Press(rest); Frames(1); break;
                // hold and release only change the key state; it stays that way through later
                // frames until it is changed again.
                case "hold": UnityEngine.Input.Hold(rest); break;
                case "release": UnityEngine.Input.Release(rest); break;
                case "axis": UnityEngine.Input.SetAxis(w[1], float.Parse(w[2], Inv)); break;
                case "mouse": UnityEngine.Input.mousePosition = new Vector3(float.Parse(w[1], Inv), float.Parse(w[2], Inv), 0f); break;
                case "pad": Pad(w); break;
                // An unknown command is reported and returns without stepping a frame.
                default: output.WriteLine("unknown command " + w[0]); return true;
            }
            // Every input command that breaks out of the switch gets one frame, so its effect is
            // processed before the next command is read.
            Frames(1);
            return !PlayerLoop.QuitRequested;
        }

        static void Pad(string[] w)
        {
            // Pads are numbered from 1 in commands, so "pad 1" becomes PlayerIndex 0.
            var pad = (PlayerIndex)(int.Parse(w[1], Inv) - 1);
            // An unrecognised pad action does nothing, but Run still steps its frame afterwards.
            switch (w[2])
            {
                case "connect": GamePad.Connect(pad, true); break;
                case "disconnect": GamePad.Connect(pad, false); break;
                // w[3] equal to "L" picks the left stick and any other value picks the right. w[4]
                // and w[5] are the x and y values.
                case "stick": GamePad.SetStick(pad, w[3] == "L", float.Parse(w[4], Inv), float.Parse(w[5], Inv)); break;
                // The button is held down for exactly one frame and then released, so Run's
                // following frame sees it up.
                case "button": GamePad.SetButton(pad, w[3], true); Frames(1); GamePad.SetButton(pad, w[3], false); break;
                case "trigger": GamePad.SetTrigger(pad, w[3] == "L", float.Parse(w[4], Inv)); break;
            }
        }

        /// <summary>
        /// Climbs from t through every ancestor. Any CanvasGroup that blocks no rays counts as
        /// blocking. Unless offScreenOnly is set, a group that is not interactable also counts.
        /// Reaching the root without finding one returns false.
        /// </summary>
        static bool Blocked(Transform t, bool offScreenOnly = false)
        {
            for (; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (!g.blocksRaycasts || (!offScreenOnly && !g.interactable)) return true;
            return false;
        }

        /// <summary>On the screen: active, and not in a menu that is closed (its CanvasGroup blocks no rays).</summary>
        static bool Shown(Component c) { return c.gameObject.activeInHierarchy && !Blocked(c.transform, true); }

        /// <summary>Takes input: enabled, interactable and in a menu that is open.</summary>
        static bool Usable(Selectable s) { return s.enabled && s.IsInteractable() && !Blocked(s.transform); }

        /// <summary>Clicks the active Button of that name (else a GUILayout button of that text).</summary>
        public static bool Click(string name)
        {
            // Takes the first usable Button with that exact object name. Among duplicates,
            // FindObjectsOfType order decides which one is clicked.
            Button button = UnityEngine.Object.FindObjectsOfType<Button>()
                .FirstOrDefault(b => b.name == name && Usable(b));
            if (button == null)
            {
                // Falls back to a button drawn by GUILayout in the last frame, which records it as
                // its text in brackets. For example, Click("Start") looks for "[Start]".
                if (!GUILayout.Lines.Contains("[" + name + "]")) return false;
                GUILayout.Click(name);
                return true;
            }
            // The button is selected before its listeners run, so UI focus moves to it as it would
            // with a pointer click.
            button.Select();
            button.onClick.Invoke();
            return true;
        }

        /// <summary>Types the text into the active InputField of that name, as Click takes a button, and ends the edit.</summary>
        public static bool Type(string name, string text)
        {
            InputField input = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name && Usable(f));
            if (input == null) return false;
            input.Select();
            input.text = text;
            // EndEdit is called after the text is set, so end-edit listeners see the new value as
            // if the player had submitted it.
            input.EndEdit();
            return true;
        }

        /// <summary>The screen as text.</summary>
        public static string Show()
        {
            var s = new StringWriter();
            // The header line shows the scene name and the seconds since the level loaded, to two
            // decimals.
            s.WriteLine("== " + Application.loadedLevelName + " (t=" + Time.timeSinceLevelLoad.ToString("0.00", Inv) + ")");
            foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
                if (t.enabled && Shown(t) && !(t.transform.parent && t.name == t.transform.parent.name + "Text")) s.WriteLine(t.name + ": " + t.text);
            foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
                if (Shown(f)) s.WriteLine(f.name + ": [" + f.text + "]" + (f.interactable ? "" : " (locked)"));
            foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
                if (Shown(b)) s.WriteLine("<" + b.name + ">" + (b.IsInteractable() && !Blocked(b.transform) ? "" : " (not interactable)"));
            foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
                if (i.enabled && i.fillAmount < 1f && Shown(i)) s.WriteLine(i.name + ": fill " + i.fillAmount.ToString("0.00", Inv));
            foreach (string line in GUILayout.Lines) s.WriteLine("gui: " + line);
            foreach (Player p in UnityEngine.Object.FindObjectsOfType<Player>())
            {
                // A player whose pc is null is printed without the gun part.
                Gun gun = p.pc != null ? p.pc.currentGun : null;
                s.WriteLine((p.Player1 ? "player 1" : "player 2") + " at " + p.transform.position + " health " + p.health.ToString("0", Inv)
                    + (gun != null ? " gun " + gun.name + " ammo " + gun.currentAmmoInMag : "") + (p.dead ? " (down)" : ""));
            }
            // The enemy count is printed only while a MobileSpawner.current exists.
            if (MobileSpawner.current) s.WriteLine("enemies: " + MobileSpawner.current.enemyList.Count);
            return s.ToString();
        }
    }
}
