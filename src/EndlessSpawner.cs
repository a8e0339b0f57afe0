/*
 * Distance-driven enemy spawner for endless mode. Update keeps it ahead of the camera, earns spawn
 * points for every 25 units travelled and unlocks enemy types by distance. The SpawnStuff
 * coroutine spends those points in random batches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;




/// <summary>
/// An enemy type that joins the spawn pool once total distance plus camera z passes meters; added
/// marks it as done.
/// </summary>
[Serializable]
public class EnemyIntroMeters{
	public Enemy enemyPrefab;
	public float meters;
	
	public bool added;
}



public class EndlessSpawner : Spawner {

	private GameCamera camScript;
	private GameGUI gui;


	public int spawnerPoints;


	public EnemyIntroMeters[] enemyIntroMeters;
	private QuadPlacer quadplacer;
	private float previousPointsAdded;
	public float pointAddtimePeriod = 30;

	List<Enemy> currentEnemies = new List<Enemy>();
	List<Enemy> tmp_currentBatch = new List<Enemy>();

	public int startingPoints = 8;
	public int coop_startingPoints = 15;
	public  int spawnpointsAdded = 4;

	public int coop_spawnpointsAdded = 7;


	public override void Awake(){
		base.Awake ();
		quadplacer = FindObjectOfType<QuadPlacer>();
		gui = GameGUI.current;
		camScript= GameCamera.current;
	}

	// Use this for initialization
	public override void Start () {
		base.Start();
		
		gui.topWaveText.alignment= TextAnchor.MiddleLeft;

		// More than one player entry switches to the co-op starting points and increment.
		if(gui.pc.Length > 1){
			startingPoints = coop_startingPoints;
			spawnpointsAdded = coop_spawnpointsAdded;
		}

		spawnLoopAmount = 0;
		spawnForever = false;

		spawnerPoints = startingPoints;

		StartCoroutine(SpawnStuff());
		
	}


	void Update () {
		//KEEP SCRIPT INFRONT OF CAMERA
		transform.position = new Vector3(camScript.transform.position.x+camScript.yOffset,1,camScript.transform.position.z);
		
		if(quadplacer.totalDistanceTravelled > previousPointsAdded + 25f){

			// Each award past 3, 6 and 9 minutes raises the increment itself, so it keeps growing:
			// solo awards add 4 at first, then 5, 6, 7 after three minutes.
			if(Time.timeSinceLevelLoad/60f > 3){
				spawnpointsAdded ++;
			}

			if(Time.timeSinceLevelLoad/60f > 6){
				spawnpointsAdded ++;
			}

			if(Time.timeSinceLevelLoad/60f > 9){
				spawnpointsAdded ++;
			}

			spawnerPoints += spawnpointsAdded;
			previousPointsAdded = quadplacer.totalDistanceTravelled;
		}

		for(int i = 0; i < enemyIntroMeters.Length; i ++){

			// Each type joins the pool once. Until one joins, SpawnStuff keeps the points banked.
			if(quadplacer.totalDistanceTravelled+camScript.transform.position.z > enemyIntroMeters[i].meters && !enemyIntroMeters[i].added){
				currentEnemies.Add(enemyIntroMeters[i].enemyPrefab);
				enemyIntroMeters[i].added = true;
			}
		}

		gui.topWaveText.text = "Distance: " + Mathf.Round(quadplacer.totalDistanceTravelled);
	}



	IEnumerator SpawnStuff(){

		while(spawnerPoints > 0 && currentEnemies.Count > 0){
			
			tmp_currentBatch.Clear();

			// The integer range excludes its max: with 15 points the batch is 3 or 4; with 2
			// points Range(0,0) gives 0, which the clamp lifts to 1.
			int currentBatchSize = Random.Range(spawnerPoints/5, spawnerPoints/3);

			currentBatchSize = Mathf.Clamp(currentBatchSize, 1, spawnerPoints);

			spawnerPoints -= currentBatchSize;

			// Random types are drawn until their spawnPoints cover the batch budget, so the last
			// pick can go past it.
			while(currentBatchSize > 0 && currentEnemies.Count > 0){
				tmp_currentBatch.Add(currentEnemies[Random.Range(0, currentEnemies.Count)]);
				currentBatchSize -= tmp_currentBatch[tmp_currentBatch.Count-1].spawnPoints;
			}


			while(tmp_currentBatch.Count > 0){
				if(tmp_currentBatch.Count > 0){
					SurvivalSpawn(tmp_currentBatch[0]);
					tmp_currentBatch.RemoveAt(0);
				}
				yield return new WaitForSeconds(0.2f);
			}


			// The gap between batches shrinks with elapsed level time: 1 s, then 0.2 s after 3
			// minutes, then 0.1 s after 6.
			if(Time.timeSinceLevelLoad/60 > 6){
				yield return new WaitForSeconds(0.1f);
			}
			else if(Time.timeSinceLevelLoad/60 > 3){
				yield return new WaitForSeconds(0.2f);
			}
			else{
				yield return new WaitForSeconds(1f);
			}
		}

		yield return new WaitForSeconds(1f);

		// Restarting keeps the spawner checking every second while points or enemy types are
		// lacking.
		StartCoroutine(SpawnStuff());

	}

	/// <summary>
	/// Adds spawnpointsAdded every pointAddtimePeriod seconds by restarting itself after each wait.
	/// </summary>
	IEnumerator SpawnPointIncreaser(){
		
		
		//wait until the time period has passed, then add more points
		float timeToContinue = Time.time + pointAddtimePeriod;
		
		yield return null;
		
		while(Time.time <= timeToContinue){
			yield return null;
		}
		
		spawnerPoints += spawnpointsAdded;
		yield return null;
		StartCoroutine(SpawnPointIncreaser());
		
	}


}
