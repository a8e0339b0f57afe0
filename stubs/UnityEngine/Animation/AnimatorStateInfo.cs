// Stand-in for Unity's AnimatorStateInfo, written from the game's calls.

namespace UnityEngine
{
    /// <summary>The state an Animator layer is in, by the hashes of its full path and its short name.</summary>
    public struct AnimatorStateInfo
    {
        private readonly int m_FullPath;
        private readonly int m_Name;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash)
        {
            m_FullPath = fullPathHash;
            m_Name = shortNameHash;
        }

        /// <summary>Hash of "Layer name.State name".</summary>
        public int fullPathHash
        {
            get { return m_FullPath; }
        }

        /// <summary>True when name is this state's full path ("Layer.State") or its short name.</summary>
        public bool IsName(string name)
        {
            if (m_FullPath == 0 && m_Name == 0) return false;
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_Name;
        }
    }
}
