using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the level spawners. Its wave loop runs while spawnLoopAmount or spawnForever says so;
/// the level managers turn both off and spawn through SurvivalSpawn.
/// </summary>
public class Spawner : MonoBehaviour
{
    public bool spawnForever;
    public int spawnLoopAmount;

    /// <summary>
    /// What the wave loop spawns: enemiesPerWave of these every timeBetweenWaves seconds, on a
    /// ring of spawnRadius around the spawner (0 spawns at the spawner).
    /// </summary>
    public Enemy[] waveEnemies;
    public int enemiesPerWave = 3;
    public float timeBetweenWaves = 10f;
    public float spawnRadius;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Deactivating the object stops the loop; it starts again when the object is active.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(WaveLoop());
    }

    IEnumerator WaveLoop()
    {
        while (spawnForever || spawnLoopAmount > 0)
        {
            yield return new WaitForSeconds(timeBetweenWaves);
            if (!enabled || waveEnemies.Length == 0 || !(spawnForever || spawnLoopAmount > 0))
            {
                continue;
            }
            for (int i = 0; i < enemiesPerWave; i++)
            {
                SurvivalSpawn(waveEnemies[Random.Range(0, waveEnemies.Length)]);
            }
            if (!spawnForever)
            {
                spawnLoopAmount--;
            }
        }
    }

    /// <summary>
    /// Spawns one enemy of the given prefab at this spawner, reusing one put away earlier. Each
    /// prefab has one pool in the scene, shared by every spawner, so QuadPlacer shifts the enemies
    /// with the other pooled objects (a level that shifts holds its enemies' pools from the start,
    /// since QuadPlacer finds the pools once); one is made here when the scene has none.
    /// </summary>
    public void SurvivalSpawn(Enemy enemy)
    {
        ObjectPool pool = System.Array.Find(FindObjectsOfType<ObjectPool>(), p => p.pooledObject == enemy.gameObject);
        if (!pool)
        {
            pool = new GameObject("EnemyPool_" + enemy.name).AddComponent<ObjectPool>();
            pool.pooledObject = enemy.gameObject;
            pool.pooledAmount = 0;
        }
        GameObject spawned = pool.GetNextObject();
        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
        spawned.transform.position = transform.position + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * spawnRadius;
        spawned.GetComponent<Enemy>().mobileSpawner = MobileSpawner.current;
        spawned.SetActive(true);
        if (MobileSpawner.current)
        {
            MobileSpawner.current.enemyList.Add(spawned);
        }
    }
}
