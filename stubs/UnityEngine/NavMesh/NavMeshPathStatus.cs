// Stand-in for Unity's NavMeshPathStatus, written from the game's calls.

namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        /// <summary>The path reaches its target.</summary>
        PathComplete = 0,
        /// <summary>No path (a path never calculated, or one that was reset).</summary>
        PathInvalid = 2
    }
}
