/*
 * Runs a survival mode in which each torch spawner banks points over time and spends them on
 * batches of enemies. Players standing in a torch keep its fuel up. ForestcampSpawner only counts
 * the players in its trigger; the manager keeps per-torch lists indexed like its spawners array.
 * It unlocks enemy types by minute, adds points every 30 s and, each frame, scales the light,
 * particles, GUI and sun from the fuel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ForestcampSpawner : Spawner {

	public float timerStartValue;
	[HideInInspector]
	public bool playerInTorch;
	public bool twoPlayersInTorch;
	[HideInInspector]
	public Light myTorchLight;
	public string torchPosition;
	public bool torchOff;

	int playersInTorch;

	/// <summary>
	/// The torch's trigger counts the players standing at it; the manager recharges the torch
	/// while one does, faster with two.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") CountPlayers(1);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player") CountPlayers(-1);
	}

	void CountPlayers(int change)
	{
		playersInTorch += change;
		// Two players entering and one leaving gives playerInTorch true and twoPlayersInTorch
		// false.
		playerInTorch = playersInTorch > 0;
		twoPlayersInTorch = playersInTorch > 1;
	}

}

/// <summary>
/// One unlock: enemyPrefab joins the spawn pool minute minutes after IntroEnemies starts.
/// </summary>
[System.Serializable]
public class EnemyIntroTimes
{
    public Enemy enemyPrefab;
    public float minute;
}

public class ForestcampSpawnerManager : MonoBehaviour {
    [HideInInspector]
	public List<int> spawnerPoints = new List<int>();
	List<float> spawnerTimers = new List<float>();
	List<Enemy> currentEnemies = new List<Enemy>();

	ForestcampSpawner[] spawners;

	MobileSpawner ms;

	Text centerText;

	GameGUI gui;

	List<Image> torchImage = new List<Image>();
	List<Image> torchBackground = new List<Image>();

	public EnemyIntroTimes[] enemyIntroTimes;

	float timer = 0;
	public float rechargeRate = 4f;
	public float coop_rechargeRate = 1f;

	public int startingPoints = 8;
	public int coop_startingPoints = 15;

	public int spawnpointsAdded = 4;
	public int coop_spawnpointsAdded = 7;

	public GameObject torchGUIPrefab;
	float fullTorchAngle = 70f;

	List<ParticleSystem> torchParticle = new List<ParticleSystem>();
	public Light sun;
	float originalSunIntensity;
	float fullTorchIntensity;
	float originalParticleLifetime;
	float originalParticleEmission;

	// Use this for initialization
	IEnumerator Start () {

		// Setup waits 0.1 s; ms stays null until then, so Update returns early and never reads the
		// unfilled lists.
		yield return new WaitForSeconds(0.1f);
		spawners = FindObjectsOfType<ForestcampSpawner>(); 
		originalSunIntensity = sun.intensity;
		// The first torch's light, and below its particles, set the full values used to scale
		// every torch.
		fullTorchIntensity = spawners[0].myTorchLight.intensity;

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

		GameObject torchGroup = gui.torchGroup;

		if (gui.pc.Length > 1)
		{
			rechargeRate = coop_rechargeRate;
			startingPoints = coop_startingPoints;
			spawnpointsAdded = coop_spawnpointsAdded;
		}


        foreach (ForestcampSpawner s in spawners) {
            s.spawnLoopAmount = 0;
            s.spawnForever = false;
            // Spawners stay off until SpawnStuff enables one just before SurvivalSpawn, so the
            // manager picks every batch.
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
			
			GameObject torchGUI = Instantiate(torchGUIPrefab) as GameObject;
			torchGUI.transform.SetParent(torchGroup.transform, false);
			// Index 0 of the found Images is used as the background and index 1 as the fill.
			torchImage.Add(torchGUI.GetComponentsInChildren<Image>()[1]);
			torchBackground.Add(torchGUI.GetComponentsInChildren<Image>()[0]);
			torchParticle.Add(spawners[i].myTorchLight.transform.parent.GetComponent<ParticleSystem>());
			torchGUI.GetComponent<Torch_GUI>().torch = spawners[i].myTorchLight.transform.parent.transform.parent.gameObject;
		}

		originalParticleLifetime = torchParticle[0].startLifetime;
		originalParticleEmission = torchParticle[0].emissionRate;
    }

	IEnumerator SpawnPointIncreaser(int spawnerNumber)
	{
		timer = 30;
		
		// The deadline is taken right after timer is set, so each cycle waits 30 s even though
		// other coroutines and Update also write timer.
		float timeToContinue = Time.time + timer;
		
		// Only spawner 0's cycles raise the shared spawnpointsAdded, once per threshold passed,
		// and they repeat every cycle: after minute 6 it grows by 2 every 30 s.
		if(spawnerNumber == 0 && Time.timeSinceLevelLoad/60 > 3){
			spawnpointsAdded += 1;
		}
		
		if(spawnerNumber == 0 && Time.timeSinceLevelLoad/60 > 6){
			spawnpointsAdded += 1;
		}

		if(spawnerNumber == 0 && Time.timeSinceLevelLoad/60 > 9){
			spawnpointsAdded += 1;
		}

		yield return null;

		while (Time.time <= timeToContinue)
		{
			yield return null;
		}
		
		if(spawners[spawnerNumber].torchOff){
			// A dark torch earns half again; for example, 4 points become 6.
			spawnerPoints[spawnerNumber] += Mathf.RoundToInt(spawnpointsAdded * 1.5f);
		}
		else {
		  spawnerPoints[spawnerNumber] += spawnpointsAdded;
		}
		
		timer = 0;
		
		yield return null;
		StartCoroutine(SpawnPointIncreaser(spawnerNumber));
		
	}

	IEnumerator SpawnStuff(int spawnerNumber)
	{
		while (spawnerPoints[spawnerNumber] > 0 && currentEnemies.Count > 0)
		{
			List<Enemy> currentBatch = new List<Enemy>();

			// Batch cost is random in [points/10, points/3), then clamped to 1..points. So 30
			// points gives 3 to 9, while 5 points gives 0, raised to 1.
			int currentBatchSize = Random.Range(spawnerPoints[spawnerNumber] / 10, spawnerPoints[spawnerNumber] / 3);

			currentBatchSize = Mathf.Clamp(currentBatchSize, 1, spawnerPoints[spawnerNumber]);

			spawnerPoints[spawnerNumber] -= currentBatchSize;

			
			// The loop only runs once some enemy is introduced, so the points wait in the bank.
			while (currentBatchSize > 0 && currentEnemies.Count > 0)
			{
				// One draw in four takes the earliest-added enemy, weighting it above the others.
				if (Random.Range(0, 4) == 0)
				{
					currentBatch.Add(currentEnemies[0]);
				}
				else
				{
					currentBatch.Add(currentEnemies[Random.Range(0, currentEnemies.Count)]);
				}

				currentBatchSize -= currentBatch[currentBatch.Count - 1].spawnPoints;
			}


			while (currentBatch.Count > 0)
			{
				// The gap before each spawn is the next enemy's points divided by the batch size
				// left; a cost of 6 with 3 queued waits 2 s.
				float waitTime = ((float)currentBatch[0].spawnPoints) / (currentBatch.Count);

				yield return new WaitForSeconds(waitTime);

				if (currentBatch.Count > 0)
				{
					spawners[spawnerNumber].enabled = true;
					spawners[spawnerNumber].SurvivalSpawn(currentBatch[0]);
					currentBatch.RemoveAt(0);
				}
			}
			if(Time.timeSinceLevelLoad/60 > 3){
			 yield return new WaitForSeconds(0.2f);	
			}
			else{
			yield return new WaitForSeconds(1f);		
			}
		}

		yield return new WaitForSeconds(1f);

		// Restarts after 1 s, so spawning resumes once points or enemy types become available.
		StartCoroutine(SpawnStuff(spawnerNumber));
	}
		
	IEnumerator WaveText()
	{
		gui.waveText.CrossFadeAlpha(1f, 0f, false);
		gui.waveText.CrossFadeAlpha(0f, 4f, false);

		yield return new WaitForSeconds(4.5f);
		
		gui.waveText.text = string.Empty;
	}

	IEnumerator IntroEnemies(EnemyIntroTimes eit)
	{
		yield return new WaitForSeconds(eit.minute*60);

		currentEnemies.Add(eit.enemyPrefab);

        Debug.Log("Added " + eit.enemyPrefab.name + " to spawning list. Minutes since loaded: " + Time.timeSinceLevelLoad/60);


	}

    // Update is called once per frame
    void Update()
    {

        if (!ms)
            return;


		timer -= Time.deltaTime;

		int nextLevel = 0;

		for (int i = 0; i < spawners.Length; i++)
		{
			// Fuel runs from 0 to 60 s; the fraction timer/60 widens the spot from 70° to 140° and
			// scales particle lifetime and emission.
			spawners[i].myTorchLight.spotAngle = 70f + (fullTorchAngle*(spawnerTimers[i]/60));
			torchParticle[i].startLifetime = originalParticleLifetime * (spawnerTimers[i]/60f);
			torchParticle[i].emissionRate = originalParticleEmission * (spawnerTimers[i]/60f);
			if(spawnerTimers[i]/60 < 0.5f){
				// Below half fuel, intensity falls linearly, so 15 s gives half of full; above 30
				// s it keeps its last value.
				spawners[i].myTorchLight.intensity = fullTorchIntensity * (spawnerTimers[i]/30);
			}
			if (spawners[i].playerInTorch)
			{
				if(spawners[i].twoPlayersInTorch){
			   // With rechargeRate 4, one player fills an empty torch in 15 s and two players in
			   // 7.5 s; with no one there it drains 1 per second.
			   spawnerTimers[i] = Mathf.Clamp(spawnerTimers[i] + Time.deltaTime * (rechargeRate*2), 0, 60);
				}
				else{
				spawnerTimers[i] = Mathf.Clamp(spawnerTimers[i] + Time.deltaTime * rechargeRate, 0, 60);
				}
				torchBackground[i].color = Color.yellow;
			}
			else{
				spawnerTimers[i] = Mathf.Clamp(spawnerTimers[i] - Time.deltaTime, 0, 60);
				torchBackground[i].color = Color.black;
			}
			
			
			torchImage[i].fillAmount = spawnerTimers[i] / 60;
			
			if(spawnerTimers[i] <= 0){
				torchParticle[i].enableEmission = false;
				nextLevel++;
				spawners[i].torchOff = true;
			}
			else{
				torchParticle[i].enableEmission = true;
				spawners[i].torchOff = false;
			}


		}
	
		
		// Each dark torch, up to four, lowers the target sun intensity by 20% of the original.
		if (nextLevel == 0)
		{
			//Reset sun
			SetSunIntensity(originalSunIntensity);
		}
		
		else if (nextLevel == 1)
		{
			SetSunIntensity(originalSunIntensity * 0.8f);
			
		}
		else if (nextLevel == 2)
		{
			SetSunIntensity(originalSunIntensity * 0.6f);
		}
		else if (nextLevel == 3)
		{
			SetSunIntensity(originalSunIntensity * 0.4f);
		}
		
		else if (nextLevel == 4)
		{
			SetSunIntensity(originalSunIntensity * 0.2f);
		}

	}

	private void SetSunIntensity(float intensity)
	{
		if(sun.intensity != intensity){
			float prevIntensity = sun.intensity;
			// Eases toward the target by 5×deltaTime of the gap each frame instead of jumping.
			sun.intensity = Mathf.Lerp(prevIntensity, intensity, Time.deltaTime * 5f);
		}
	}
}
