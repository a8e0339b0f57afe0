/*
 * Holds the level's shared object pools and makes the instance that last ran Awake reachable to
 * other scripts.
 */
using UnityEngine;

/// <summary>
/// The level's shared pools, reached through current.
/// </summary>
public class ObjectPoolList : MonoBehaviour
{
    /// <summary>
    /// Null until an instance wakes; a later instance replaces an earlier one.
    /// </summary>
    public static ObjectPoolList current;

    public ObjectPool bulletPool, bazookaAmmoPool, shellPool, impactPool, explosiveBulletsPool;
    public ObjectPool bloodPool, bloodMistPool, bloodMistPoolSmall, playerBloodPool, gibsPool;
    public ObjectPool explosionPool, droneLasers, powerUpPool;
    public ObjectPool fatzombiePukePool, fatzombiePukePuddlePool, fatzombieDeathExplosionPool, fatzombieLogPool;

    void Awake()
    {
        current = this;
    }
}
