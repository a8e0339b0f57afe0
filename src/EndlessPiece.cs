/*
 * A level piece that collects the SpawnObjects in its children on Awake, asks each to spawn, and
 * destroys and forgets every object listed in spawnedStuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessPiece : MonoBehaviour {

	private SpawnObjects[] spawners;
	public List<GameObject> spawnedStuff = new List<GameObject>();

	// Use this for initialization
	void Awake () {
		spawners = GetComponentsInChildren<SpawnObjects>();
		spawnedStuff.Clear();
	}

	public void SpawnAllStuff () {
		foreach(SpawnObjects  s in spawners){
			s.SpawnStuff();
		}
	}

	public void DeleteAllStuff(){

		foreach(GameObject g in spawnedStuff){
			Destroy(g);
		}

		spawnedStuff.Clear ();
	}
}
