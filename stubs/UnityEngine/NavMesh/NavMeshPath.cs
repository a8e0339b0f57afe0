// Stand-in for Unity's NavMeshPath, written from the game's calls.

namespace UnityEngine
{
    /// <summary>A path as a list of corner points from start to target, and whether it is complete.</summary>
    public class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];
        private NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

        /// <summary>The corners, start first (a copy).</summary>
        public Vector3[] corners
        {
            get { return (Vector3[])m_Corners.Clone(); }
        }

        public NavMeshPathStatus status
        {
            get { return m_Status; }
        }

        internal void Set(Vector3[] corners, NavMeshPathStatus status)
        {
            m_Corners = corners != null ? (Vector3[])corners.Clone() : new Vector3[0];
            m_Status = status;
        }

        internal int cornerCount
        {
            get { return m_Corners.Length; }
        }

        internal Vector3 Corner(int i)
        {
            return m_Corners[i];
        }
    }
}
