// Stand-in for Unity Standard Assets' image effects (NoiseAndGrain, Antialiasing, ColorCorrectionCurves), written from the game's calls.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>A camera effect; nothing is drawn, only whether it is enabled counts.</summary>
    public class NoiseAndGrain : MonoBehaviour { }

    /// <summary>A camera effect; nothing is drawn, only whether it is enabled counts.</summary>
    public class Antialiasing : MonoBehaviour { }

    /// <summary>A camera effect; nothing is drawn, the saturation the game sets is kept.</summary>
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1f;
    }
}
