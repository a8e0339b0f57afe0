// Stand-in for Unity's ForceMode, written from the game's calls.

namespace UnityEngine
{
    public enum ForceMode
    {
        /// <summary>A force over one fixed step, divided by the mass (the default).</summary>
        Force = 0,
        /// <summary>A change of momentum at once, divided by the mass.</summary>
        Impulse = 1,
        /// <summary>A change of velocity at once, ignoring the mass.</summary>
        VelocityChange = 2
    }
}
