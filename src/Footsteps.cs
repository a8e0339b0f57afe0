/*
 * Plays a random footstep clip at a random pitch each time PlayFootstep is called.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Footsteps : MonoBehaviour {
	public AudioClip[] footsteps;
	
	private CharacterController cc;
	private AudioSource audio;
	
	void Start(){
		audio = GetComponent<AudioSource>();
	    if (audio == null)
	    {
	        gameObject.AddComponent<AudioSource>();
	    }
	    cc = GetComponentInParent<CharacterController>();
	}
	
	public void PlayFootstep(){
		audio.pitch = Random.Range(0.6f, 1.4f);
		// With a CharacterController, a step sounds only while grounded and moving; without one,
		// every call plays.
		if(cc != null && cc.isGrounded && cc.velocity.magnitude > 0f){
			int n = Random.Range(0, footsteps.Length);
			audio.clip = footsteps[n];
			audio.Play();
		}
		else if(cc == null){
			int n = Random.Range(0, footsteps.Length);
			audio.clip = footsteps[n];
			audio.Play();
		}
	}
	

	
}
