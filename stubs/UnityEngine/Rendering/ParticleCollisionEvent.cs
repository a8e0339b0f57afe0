// Stand-in for Unity's ParticleCollisionEvent, written from the game's calls (only named as an array type).

namespace UnityEngine
{
    /// <summary>A particle's hit on a collider. Particles collide with nothing here, so none are ever made.</summary>
    public struct ParticleCollisionEvent
    {
    }
}
