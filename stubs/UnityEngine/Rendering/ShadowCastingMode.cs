// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode, written from the game's calls.

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }
}
