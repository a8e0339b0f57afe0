/*
 * Replaces this dead enemy with pooled explosion and log objects placed at its position.
 */
using UnityEngine;

public class FatZoDeath : MonoBehaviour {
	Enemy enemyScript;
    GameObject deathExplosion;
    GameObject fatzoLog;
        
	void Start()
	{
		enemyScript = GetComponent<Enemy>();
	}

    void Update()
    {
        // Polled every frame; deactivating straight away makes this run once per death, as
        // Enemy.OnEnable clears dead on reuse.
        if (enemyScript.dead)
        {
            // Prefab explode
            deathExplosion = ObjectPoolList.current.fatzombieDeathExplosionPool.GetNextObject();
            deathExplosion.transform.position = transform.position;
            deathExplosion.SetActive(true);
            // Log explode
            fatzoLog = ObjectPoolList.current.fatzombieLogPool.GetNextObject();
            fatzoLog.transform.position = transform.position;
            fatzoLog.transform.rotation = transform.rotation;
            fatzoLog.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
