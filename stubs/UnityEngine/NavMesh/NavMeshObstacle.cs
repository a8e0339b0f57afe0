// Stand-in for Unity's NavMeshObstacle, written from the game's calls.

namespace UnityEngine
{
    /// <summary>Marks its object as something agents go around; the game only turns it off.</summary>
    public class NavMeshObstacle : Behaviour
    {
    }
}
