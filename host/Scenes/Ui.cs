// The host's helpers for building scene objects in code: what the scene files hold in the editor.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Helpers that make scene objects, UI pieces and menus in code for the scene builders.
    /// </summary>
    static class Ui
    {
        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            // A null parent leaves the object at the root. SetParent with false keeps local values
            // rather than world position.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject Rect(string name, Transform parent, params Type[] components)
        {
            // RectTransform is always given first, so every Rect is a UI object; the extra types
            // are added after it, in order.
            GameObject go = Node(name, parent, typeof(RectTransform));
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static Text Text(string name, Transform parent, string text)
        {
            var t = Rect(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Button Button(string name, Transform parent, string label, params Action[] onClick)
        {
            var b = Rect(name, parent, typeof(Image)).AddComponent<Button>();
            Text(name + "Label", b.transform, label);
            // Each action becomes its own listener, in array order; with none, a click does
            // nothing.
            foreach (Action a in onClick) b.onClick.AddListener(() => a());
            return b;
        }

        /// <summary>A button showing a sprite.</summary>
        public static Button Icon(string name, Transform parent, Sprite sprite, params Action[] onClick)
        {
            var b = Rect(name, parent, typeof(Image)).AddComponent<Button>();
            b.GetComponent<Image>().sprite = sprite;
            foreach (Action a in onClick) b.onClick.AddListener(() => a());
            return b;
        }

        public static InputField Input(string name, Transform parent, params Action[] onEndEdit)
        {
            var f = Rect(name, parent, typeof(Image)).AddComponent<InputField>();
            Text(name + "Text", f.transform, "");
            // The wrapper drops the string onEndEdit passes, so the actions never see the typed
            // text.
            foreach (Action a in onEndEdit) f.onEndEdit.AddListener(() => a());
            return f;
        }

        /// <summary>A menu panel: Animator (opened by its IsOpen bool), CanvasGroup, RectTransform and Menu.</summary>
        public static Menu Menu(string name, Transform parent)
        {
            GameObject go = Rect(name, parent, typeof(CanvasGroup));
            go.AddComponent<Animator>().runtimeAnimatorController = Controllers.Menu;
            return go.AddComponent<Menu>();
        }

        /// <summary>
        /// Only the name is set on the new sprite.
        /// </summary>
        public static Sprite Sprite(string name) { return new Sprite { name = name }; }

        /// <summary>Sets a private serialized field, as the scene file does.</summary>
        public static void Set(object target, string field, object value)
        {
            // GetField searches the runtime type. An unknown name gives null, and SetValue then
            // throws a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
