// Stand-in for Unity's RigidbodyConstraints, written from the game's calls.
using System;

namespace UnityEngine
{
    /// <summary>Bit flags as Unity numbers them: position axes x,y,z are bits 1..3, rotation axes bits 4..6.</summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezeRotation = 112,
        FreezeAll = 126
    }
}
