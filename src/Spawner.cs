using UnityEngine;

/// <summary>
/// Base of the level spawners. Its wave loop runs while spawnLoopAmount or spawnForever says so;
/// the level managers turn both off and spawn through SurvivalSpawn.
/// </summary>
public class Spawner : MonoBehaviour
{
    public bool spawnForever;
    public int spawnLoopAmount;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Spawns one enemy of the given prefab at this spawner.
    /// </summary>
    public void SurvivalSpawn(Enemy enemy)
    {
    }
}
