// Stand-in for Unity's player loop and scene registry: what the host drives, one frame a call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        class Scene { public string name; public Action build; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Component> pendingStarts = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool deferring;
        static int pendingScene = -1;
        static float fixedTime;

        /// <summary>Game time that one frame lasts (unscaled).</summary>
        public static float FrameStep = 1f / 60f;

        /// <summary>Set by Application.Quit: the host ends.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised after the FixedUpdate messages of every fixed step.</summary>
        public static event Action FixedStepped;

        public static int LoadedLevel { get; private set; } = -1;
        public static string LoadedLevelName { get { return scenes.TryGetValue(LoadedLevel, out Scene s) ? s.name : ""; } }

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes[index] = new Scene { name = name, build = build };
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>The GameObjects of the loaded scenes (and those kept across loads), in creation order.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (go.InScene) yield return go;
        }

        /// <summary>Makes a prefab: a GameObject in no scene, that only Instantiate copies into one.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        /// <summary>Runs the building code with Awake and OnEnable held back until it is done, as a scene loads.</summary>
        public static void Build(Action build)
        {
            bool was = deferring;
            deferring = true;
            try { build(); }
            finally { deferring = was; }
            if (!deferring)
                foreach (GameObject go in objects.ToArray())
                    if (go.InScene && go.transform.parent == null) go.RefreshHierarchy();
        }

        /// <summary>Loads a scene now (the host's first load); the game's own loads finish at the end of a frame.</summary>
        public static void LoadSceneNow(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
                if (go.InScene && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            LoadedLevel = index;
            Time.levelLoadTime = Time.time;
            if (scenes.TryGetValue(index, out Scene scene)) Build(scene.build);
            else Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
        }

        internal static void RequestLoad(int index) { pendingScene = index; }

        /// <summary>Destroys everything and restarts the clock: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); destroys.Clear(); pendingStarts.Clear(); coroutines.Clear(); invokes.Clear();
            pendingScene = -1; LoadedLevel = -1; QuitRequested = false; fixedTime = 0f;
            Time.ResetClock();
            Input.ResetAll();
            PlayerPrefs.Reload();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.BeginFrame(FrameStep);
            Input.BeginFrame();
            while (Time.fixedDeltaTime > 0f && fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                RunStarts();
                Broadcast("FixedUpdate");
                FixedStepped?.Invoke();
                ResumeCoroutines(Coroutine.Wait.FixedUpdate);
                Time.inFixedStep = false;
            }
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(Coroutine.Wait.Frame);
            RunInvokes();
            RunStarts();
            Broadcast("LateUpdate");
            // OnGUI is sent once a frame here; Unity calls it at least twice a frame, for layout
            // and for repaint, and again for each input event.
            Broadcast("OnGUI");
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            coroutines.RemoveAll(c => c.done);
            RunDestroys();
            if (pendingScene >= 0) LoadSceneNow(pendingScene);
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                Component[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (Component c in batch)
                {
                    if (c.started || !c.live || c.destroyed) continue;
                    c.started = true;
                    Messages.Send(c, "Start");
                }
            }
        }

        /// <summary>Sends an update-like message to every enabled component of the active scene objects.</summary>
        static void Broadcast(string message)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c.live && c.started && !c.destroyed && Messages.Has(c.GetType(), message)) Messages.Send(c, message);
            }
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready(phase)) co.Advance();
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at || !inv.owner.gameObject.activeInHierarchy) continue;
                if (inv.repeat > 0f) inv.at += inv.repeat; else invokes.Remove(inv);
                if (!Messages.Call(inv.owner, inv.method, null))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        internal static void ScheduleDestroy(Object obj, float at) { destroys.Add((obj, at)); }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.at > Time.time) continue;
                destroys.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
        }

        /// <summary>
        /// A Transform is left as it is, without the error Unity logs when asked to destroy one.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); go.transform.parentValue = null; }
                DestroyHierarchy(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyHierarchy(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.live) { c.live = false; Messages.Send(c, "OnDisable"); }
            if (c.awoken) Messages.Send(c, "OnDestroy");
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); invokes.RemoveAll(i => i.owner == mb); }
            c.destroyed = true;
        }
    }
}
