// Stand-in for Unity's Texture (an image asset), written from the UI stand-in's needs (Graphic.mainTexture).

namespace UnityEngine
{
    /// <summary>A named image (name set after new); there are no pixels.</summary>
    public class Texture : Object
    {
    }
}
