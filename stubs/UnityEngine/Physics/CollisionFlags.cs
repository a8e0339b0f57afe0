// Stand-in for Unity's CollisionFlags (what CharacterController.Move touched), written from the game's calls.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}
