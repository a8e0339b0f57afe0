// Stand-in for Unity's Sprite (an image asset), written from the game's calls.

namespace UnityEngine
{
    /// <summary>A named picture (name set after new); there are no pixels.</summary>
    public class Sprite : Object
    {
    }
}
