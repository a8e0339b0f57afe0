/*
 * Extinguish stops new emission on every child particle system gathered in Start and lets the live
 * particles fade out.
 */
using UnityEngine;

public class ExtinguishableParticleSystem : MonoBehaviour {

	ParticleSystem[] systems;
	public float multiplier = 1;

	// Use this for initialization
	void Start () {
		systems = GetComponentsInChildren<ParticleSystem> ();
	}
	
	public void Extinguish()
	{
		foreach(ParticleSystem s in systems)
		{
			s.enableEmission = false;
		}
	}
}
