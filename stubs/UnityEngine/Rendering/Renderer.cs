// Stand-in for Unity's Renderer, written from the game's calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Draws nothing; keeps whether it is enabled, its materials and its shadow mode. As in Unity,
    /// `material` / `materials` hand out this renderer's own copies: the first read of a slot whose
    /// material is shared replaces it with a copy named "... (Instance)"; `sharedMaterial` is the slot
    /// as it is. A material assigned through `material` / `materials` counts as the renderer's own.
    /// </summary>
    public class Renderer : Component
    {
        // Persistent state (copied by Instantiate; materials are assets, so the copy shares them).
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private Rendering.ShadowCastingMode m_CastShadows = Rendering.ShadowCastingMode.On;

        // Runtime state: which slots hold this renderer's own copy.
        private bool[] owned = new bool[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Rendering.ShadowCastingMode shadowCastingMode
        {
            get { return m_CastShadows; }
            set { m_CastShadows = value; }
        }

        /// <summary>The first material as assigned (null when there is none).</summary>
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetSlot(0, value, false); }
        }

        /// <summary>This renderer's own copy of the first material (null when there is none).</summary>
        public Material material
        {
            get { return m_Materials.Length > 0 ? Own(0) : null; }
            set { SetSlot(0, value, true); }
        }

        /// <summary>This renderer's own copies of all its materials (a new array each time).</summary>
        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++) result[i] = Own(i);
                return result;
            }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                owned = new bool[m_Materials.Length];
                for (int i = 0; i < owned.Length; i++) owned[i] = true;
            }
        }

        private Material Own(int i)
        {
            SyncOwned();
            if (!owned[i] && m_Materials[i] != null)
            {
                Material copy = new Material(m_Materials[i]);
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
            }
            owned[i] = true;
            return m_Materials[i];
        }

        private void SetSlot(int i, Material value, bool own)
        {
            if (m_Materials.Length <= i) Array.Resize(ref m_Materials, i + 1);
            SyncOwned();
            m_Materials[i] = value;
            owned[i] = own;
        }

        // A copy made by Instantiate starts with no owned slots: its first `material` read copies, as in Unity.
        private void SyncOwned()
        {
            if (owned.Length != m_Materials.Length) Array.Resize(ref owned, m_Materials.Length);
        }
    }
}
