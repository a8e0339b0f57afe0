using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The spawner that travels with player 1 and keeps the list of live enemies.
/// </summary>
public class MobileSpawner : Spawner
{
    public static MobileSpawner current;

    [HideInInspector]
    public List<GameObject> enemyList = new List<GameObject>();

    public override void Awake()
    {
        base.Awake();
        current = this;
    }

    /// <summary>
    /// Puts every live enemy away without a death. Each one leaves the list as it is disabled, so
    /// a copy is walked.
    /// </summary>
    public void DespawnAllZombies()
    {
        foreach (GameObject enemy in new List<GameObject>(enemyList))
        {
            if (enemy)
            {
                enemy.SetActive(false);
            }
        }
        enemyList.Clear();
    }

    /// <summary>
    /// Kills every live enemy; each leaves the list as it dies, so a copy is walked.
    /// </summary>
    public void KillAllZombies()
    {
        foreach (GameObject enemy in new List<GameObject>(enemyList))
        {
            Enemy e;
            if (enemy)
            {
                e = enemy.GetComponent<Enemy>();
            }
            else
            {
                e = null;
            }
            if (e && !e.dead)
            {
                e.Die();
            }
        }
    }
}
