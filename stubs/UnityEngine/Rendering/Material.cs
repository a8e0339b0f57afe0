// Stand-in for Unity's Material, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A shader and a table of property values: colours, and per texture property an offset and a scale.
    /// The shader says which properties exist (HasProperty); values can be set for any name, as in Unity.
    /// `color` is the "_Color" property (white at first), the main texture is "_MainTex".
    /// </summary>
    public class Material : Object
    {
        private readonly Shader m_Shader;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = string.Empty;
            colors["_Color"] = new Color(1f, 1f, 1f, 1f);
        }

        /// <summary>A copy of source: same name, shader and values.</summary>
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector2> p in source.offsets) offsets[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector2> p in source.scales) scales[p.Key] = p.Value;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetVector(offsets, "_MainTex", 0f); }
            set { offsets["_MainTex"] = value; }
        }

        public Vector2 mainTextureScale
        {
            get { return GetVector(scales, "_MainTex", 1f); }
            set { scales["_MainTex"] = value; }
        }

        public bool HasProperty(string propertyName)
        {
            return m_Shader != null && m_Shader.HasProperty(propertyName);
        }

        /// <summary>The colour set for the property; transparent black when none was set.</summary>
        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }

        private static Vector2 GetVector(Dictionary<string, Vector2> table, string key, float fallback)
        {
            Vector2 v;
            return table.TryGetValue(key, out v) ? v : new Vector2(fallback, fallback);
        }
    }
}
