/*
 * Plays one randomly chosen extinguish clip at start through the attached AudioSource.
 */
using UnityEngine;

public class SmokeParticles : MonoBehaviour {

	public AudioClip[] extinguishSounds;
	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
		GetComponent<AudioSource>().Play();
	}
}
