// Stand-in for Unity's Shader (an asset), written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A named shader and the names of the properties its materials have (what Material.HasProperty
    /// answers). Every shader made is registered by name for Find; a name never made gets a shader
    /// with "_Color" and "_MainTex".
    /// </summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

        private readonly string[] m_Properties;

        /// <summary>A shader with the given property names ("_Color" and "_MainTex" when none are given).</summary>
        public Shader(string name, params string[] propertyNames)
        {
            this.name = name;
            m_Properties = propertyNames != null && propertyNames.Length > 0
                ? (string[])propertyNames.Clone()
                : new string[] { "_Color", "_MainTex" };
            if (name != null) byName[name] = this;
        }

        /// <summary>The shader of that name: the latest one made with it, else a new default one.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (name != null && byName.TryGetValue(name, out shader) && shader != null) return shader;
            return new Shader(name);
        }

        internal bool HasProperty(string propertyName)
        {
            return Array.IndexOf(m_Properties, propertyName) >= 0;
        }
    }
}
