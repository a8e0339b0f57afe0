/*
 * Every five seconds, deactivates three distinct doors picked from indices 0–6 and activates every
 * other door.
 */
using UnityEngine;

public class Forcefieldscript : MonoBehaviour {

	public GameObject[] doors;
	float timer = 0f;

	// Use this for initialization
	void Start () { 
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		if(timer > 5){
			timer = 0;
			int[] openDoors = GenerateUniqueRandom(3,0,7);

			for(int i=0; i< doors.Length; i++){

				if(System.Array.IndexOf(openDoors, i) != -1){
					doors[i].SetActive(false);
				}

				else{
					doors[i].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Rejection sampling: each draw lies in [min, max) and is kept only when the scan finds no
	/// earlier match, which leaves a equal to i.
	/// </summary>
	public int[] GenerateUniqueRandom( int amount, int min, int max){
		int[] res = new int[amount];
		for(int i=0; i< amount; i++){
			bool isThere = false;
			while (!isThere){
				int ran = Random.Range(min, max);
				int a;
				for (a=0; a<i; a++){
					if(ran == res[a]){
						break;
					}
				}

				if(a == i){
					res[i] = ran;
					isThere = true;
				}
			}
		}
		return res;
	}
}
