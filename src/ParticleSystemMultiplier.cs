/*
 * Once at Start, scales the child particle systems' size and speed by multiplier and their
 * lifetime only halfway (2 gives 1.5), then restarts them.
 */
using UnityEngine;

public class ParticleSystemMultiplier : MonoBehaviour {

	public float multiplier = 1;
	// Use this for initialization
	void Start () {
		ParticleSystem[] syst = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem s in syst)
		{
			s.startSize *= multiplier;
			s.startSpeed *= multiplier;
			s.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
			
			s.Clear();
			s.Play();
		}
	}
}
