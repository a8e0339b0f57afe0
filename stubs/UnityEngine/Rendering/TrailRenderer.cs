// Stand-in for Unity's TrailRenderer, written from the game's calls.

namespace UnityEngine
{
    /// <summary>The trail behind a moving object; only what every Renderer keeps.</summary>
    public class TrailRenderer : Renderer
    {
    }
}
