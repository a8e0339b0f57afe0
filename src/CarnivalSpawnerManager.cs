/*
 * Drives carnival survival spawning from point budgets. Each CarnivalSpawner gets a point bank
 * that refills every 30 seconds, and a per-spawner loop spends it on batches of introduced enemy
 * types, charging each enemy's spawnPoints against the batch size. Start waits 0.1 s before
 * finding the spawners and the mobile spawner, then stops the mobile spawner's looping. It also
 * switches to co-op values when the GUI has more than one player controller, and disables each
 * carnival spawner until a batch needs it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class CarnivalSpawnerManager : MonoBehaviour
{
    /// <summary>
    /// Filled in Start in the same loop as spawners, so index i always refers to spawners[i].
    /// </summary>
    public List<int> spawnerPoints = new List<int>();
    private List<float> spawnerTimers = new List<float>();
    private List<Enemy> currentEnemies = new List<Enemy>();

    public float rechargeRate = 4;
    private CarnivalSpawner[] spawners;
    private MobileSpawner ms;
    public int startingPoints = 8;
    public int spawnpointsAdded = 4;
    private Text centerText;
    private GameGUI gui;
    public EnemyIntroTimes[] enemyIntroTimes;
    private float originalSunIntensity;

    private float originalParticleLifetime;
	private float timer;

	// Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);

        spawners = FindObjectsOfType<CarnivalSpawner>();
        ms = MobileSpawner.current;
        if (ms)
        {
            ms.spawnForever = false;
            ms.spawnLoopAmount = 0;
        }
        else
        {
            Debug.Log("MS not found");
        }
        gui = GameGUI.current;

        if (gui.pc.Length > 1)
        {
            rechargeRate = coop_rechargeRate;
            startingPoints = coop_startingPoints;
            spawnpointsAdded = coop_spawnpointsAdded;
        }
        foreach (CarnivalSpawner s in spawners)
        {
            // The manager decides when spawning happens; a spawner is enabled just before each
            // SurvivalSpawn call.
            s.spawnLoopAmount = 0;
            s.spawnForever = false;
            s.enabled = false;
        }
		foreach (EnemyIntroTimes eit in enemyIntroTimes)
		{
			StartCoroutine(IntroEnemies(eit));
		}
		for (int i = 0; i < spawners.Length; i++)
		{
			spawnerPoints.Add(startingPoints);
			spawnerTimers.Add(spawners[i].timerStartValue);
			StartCoroutine(SpawnPointIncreaser(i));
			StartCoroutine(SpawnStuff(i));
		}
    }

	IEnumerator SpawnPointIncreaser(int spawnerNumber)
	{
		timer = 30;
		float timeToContinue = Time.time + timer;
		yield return null;
		// Waits 30 seconds by polling Time.time each frame.
		while (Time.time <= timeToContinue)
		{
			yield return null;
		}
		// Only spawner 0 raises the shared spawnpointsAdded, once per cycle. Each check keeps
		// firing every cycle past its minute, so after 9 minutes the refill grows by 3 every 30 s.
		if (spawnerNumber == 0 && Time.timeSinceLevelLoad/60 > 3)
		{
			spawnpointsAdded += 1;
		}
		if (spawnerNumber == 0 && Time.timeSinceLevelLoad / 60 > 6)
		{
            spawnpointsAdded += 1;
		}
		if (spawnerNumber == 0 && Time.timeSinceLevelLoad / 60 > 9)
		{
			spawnpointsAdded += 1;
		}
		
		if(spawners[spawnerNumber].leverOn)
		{
			// A spawner whose lever is on gets 1.5 times the refill, rounded: 4 becomes 6, and 5
			// becomes 8 (7.5 rounds to even).
			spawnerPoints[spawnerNumber] += Mathf.RoundToInt(spawnpointsAdded * 1.5f);
			Debug.Log("leveron" + spawners[spawnerNumber].name);
		} else {
			spawnerPoints[spawnerNumber] += spawnpointsAdded;
		}
        timer = 0;
		yield return null;
        // The loop continues by starting a fresh coroutine for the same spawner.
        StartCoroutine(SpawnPointIncreaser(spawnerNumber));
	}
    
    IEnumerator SpawnStuff(int spawnerNumber)
    {
        while (spawnerPoints[spawnerNumber] > 0 && currentEnemies.Count > 0)
        {
            //Runs until we dont have any spending points or nothing to spend them on
			List<Enemy> currentBatch = new List<Enemy>();
            // Batch size is a random int from a tenth up to, but excluding, a third of the bank,
            // clamped to at least 1. Example: bank 30 gives 3 to 8; bank 5 gives Range(0, 1),
            // which is 0, clamped to 1.
            int currentBatchSize = UnityEngine.Random.Range(spawnerPoints[spawnerNumber] / 10, spawnerPoints[spawnerNumber] / 3);
			currentBatchSize = Mathf.Clamp(currentBatchSize,1,spawnerPoints[spawnerNumber]);
            spawnerPoints[spawnerNumber] -= currentBatchSize;

			//Generates a batch
			while (currentBatchSize > 0 && currentEnemies.Count > 0)
			{
				// One pick in four takes the first introduced type; the rest pick any introduced
				// type uniformly.
				if (UnityEngine.Random.Range(0, 4) == 0)
				{
					currentBatch.Add(currentEnemies[0]);
				}
				else
				{
					currentBatch.Add(currentEnemies[UnityEngine.Random.Range(0, currentEnemies.Count)]);
				}
				// Picks continue while size remains, so the last enemy's cost can overshoot the
				// points taken from the bank.
				currentBatchSize -= currentBatch.Last().spawnPoints;
                
            }

            //Spawns the batch
            while (currentBatch.Count > 0)
            {
                // The wait before each spawn is the next enemy's cost divided by the number left,
                // e.g. cost 3 with 4 left waits 0.75 s.
                float waitTime = (float)currentBatch[0].spawnPoints/(float)currentBatch.Count;
                yield return new WaitForSeconds(waitTime);
				if (currentBatch.Count > 0)
				{
	                spawners[spawnerNumber].enabled = true;
	                spawners[spawnerNumber].SurvivalSpawn(currentBatch[0]);
	               currentBatch.RemoveAt(0);
	            }
            }
			// The pause between batches shortens as the level runs: 1 s for the first 3 minutes,
			// 0.2 s until 6, then 0.1 s.
			if (Time.timeSinceLevelLoad / 60 > 6)
			{
				yield return new WaitForSeconds(0.1f);
			}
			else if (Time.timeSinceLevelLoad / 60 > 3)
			{
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				yield return new WaitForSeconds(1);
			}
			
        }
		// When the budget is spent, or no enemy type has joined yet, the spawner checks again each
		// second.
		yield return new WaitForSeconds(1);
        StartCoroutine(SpawnStuff(spawnerNumber));
    }

    public float coop_rechargeRate = 1;

    public int coop_startingPoints = 15;

    public int coop_spawnpointsAdded = 7;
    
    IEnumerator WaveText()
    {
        // Shows the wave text at full alpha at once, fades it out over 4 seconds, and clears the
        // text after 4.5.
        gui.waveText.CrossFadeAlpha(1, 0, false);
        gui.waveText.CrossFadeAlpha(0, 4, false);
        yield return new WaitForSeconds(4.5f);
        gui.waveText.text = "";
    }
    private IEnumerator IntroEnemies(EnemyIntroTimes eit)
    {
        // Enemy types join the spawn list after their set minute; before any have joined, no batch
        // is made and the points stay in the bank.
        yield return new WaitForSeconds(eit.minute*60);
        currentEnemies.Add(eit.enemyPrefab);
        Debug.Log("Added " + eit.enemyPrefab.name + " to spawning list. Minutes since loaded: " + Time.timeSinceLevelLoad / 60);
    }
    void Update()
    {
        if (!ms)
        {
            return;
        }

    }
}
