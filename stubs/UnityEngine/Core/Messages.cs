// Stand-in for Unity's message calls by name (Awake, Update, SendMessage ...), written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name, most derived class first (a derived one hides the base's).</summary>
        static MethodInfo[] Lookup(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                var list = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) list.Add(m);
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            cache[(type, name)] = found;
            return found;
        }

        /// <summary>The overload that takes the value (or nothing), as Unity picks it for SendMessage.</summary>
        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Lookup(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) return m;
                if (ps.Length == 0) none = m;
            }
            return none;
        }

        /// <summary>Calls the method by name if the component has it; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(Component c, string name, object value)
        {
            MethodInfo m = Find(c.GetType(), name, value);
            if (m == null) return false;
            Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }

        internal static void Send(Component c, string name) { Call(c, name, null); }

        internal static bool Has(Type type, string name) { return Lookup(type, name).Length > 0; }

        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }
}
