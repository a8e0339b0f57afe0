// Stand-in for Unity's Instantiate: copies a hierarchy as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map, 0);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            else { copy.transform.localPosition = source.transform.position; copy.transform.localRotation = source.transform.rotation; }
            copy.RefreshHierarchy();
            return map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPos = st.localPos; ct.localRot = st.localRot; ct.localScl = st.localScl;
            map[st] = ct;
            if (st is RectTransform sr) CopyFields(sr, ct, typeof(RectTransform), map, 0);
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.parentValue = ct;
                ct.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>Gives null serialized strings, arrays, lists and [Serializable] classes their empty values, as Unity's serializer does.</summary>
        internal static void InitSerialized(object target, Type type, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || !Copyable(ft) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(ft)
                        || typeof(Delegate).IsAssignableFrom(ft) || ft.IsValueType) continue;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType || depth < 7)
                    {
                        if (ft.IsAbstract || (!ft.IsGenericType && ft.GetConstructor(Type.EmptyTypes) == null)) continue;
                        object value = Activator.CreateInstance(ft);
                        if (!ft.IsGenericType) InitSerialized(value, ft, depth + 1);
                        f.SetValue(target, value);
                    }
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Serialized(f) && Copyable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
        }

        static bool Copyable(Type t)
        {
            // Any struct counts as copyable here, while Unity serializes only its built-in structs
            // and [Serializable] ones.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            // Delegate fields are shared with the clone here, whereas Unity does not serialize
            // delegates and so does not carry them into a clone.
            if (typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value is Delegate || type.IsPrimitive || type.IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (type.IsValueType) return value;
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), element, map, depth), i);
                return result;
            }
            if (value is IList list && type.IsGenericType)
            {
                Type element = type.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) result.Add(CopyValue(item, element, map, depth));
                return result;
            }
            if (depth >= 10) return null;
            object copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, value.GetType(), map, depth + 1);
            return copy;
        }
    }
}
