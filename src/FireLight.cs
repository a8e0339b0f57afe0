/*
 * Makes a light flicker and drift like fire: each frame, Perlin noise sets its intensity between
 * about 0 and 2 and moves it up to half a unit on each axis around one unit up.
 */
using UnityEngine;

public class FireLight : MonoBehaviour {

	float rnd;
	bool burning = true;
	// Use this for initialization
	void Start () {
		// A random offset, so each fire follows its own noise track.
		rnd = Random.value*100;
	}
	
	// Update is called once per frame
	void Update () {
		if(burning)
		{
			GetComponent<Light>().intensity = 2*Mathf.PerlinNoise(rnd + Time.time, rnd+1 + Time.time * 1);
			float x = Mathf.PerlinNoise(rnd + Time.time * 2, rnd + 1 + Time.time * 2)-0.5f;
			float y = Mathf.PerlinNoise(rnd + 2 + Time.time * 2, rnd + 3 + Time.time * 2)-0.5f;
			float z= Mathf.PerlinNoise(rnd + 4 + Time.time * 2, rnd + 5 + Time.time * 2)-0.5f;
			transform.localPosition = Vector3.up + new Vector3(x,y,z)*1;
		}
	}

	public void Extinguish()
	{
		burning = false;
		GetComponent<Light>().enabled = false;
	}
}
