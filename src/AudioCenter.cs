/*
 * Plays hit sounds through one shared AudioSource that other scripts reach through the static
 * current set in Awake. Each hit method moves this object to the hit point and plays a random clip
 * from its array at that array's volume.
 */
using UnityEngine;

public class AudioCenter : MonoBehaviour {
	
	public AudioClip[] hitWoodSound;
	public AudioClip[] hitHardSound;
	public AudioClip[] hitPlayerSound;
	public AudioClip bloodSplatSound;
	
	private Transform myTransform;
	private Vector3 pos;
	
	private AudioSource audio;
	
	public static AudioCenter current;
	
	[Range(0f, 1f)] public float hitWoodSoundVolume = 1f;
	[Range(0f, 1f)] public float hitHardSoundVolume = 1f;
	[Range(0f, 1f)] public float hitPlayerSoundVolume = 1f;
	[Range(0f, 1f)] public float bloodSplatSoundVolume = 1f;
	
	void Awake ()
	{
		current = this;
	}
	
	// Use this for initialization
	void Start () {
		
		audio = GetComponent<AudioSource>();
		
		if (audio == null)
		{
			// Adds a source when none is attached, so the hit methods always have one to play
			// through.
			audio = gameObject.AddComponent<AudioSource>();
		}
		
		myTransform = transform;
	
	}
	
	// Lower sound when slow mo
	
	void Update() {

        // At a time scale of 0.5 the pitch halves, so sounds slow down with the game.
        audio.pitch = Time.timeScale;

	}
	
	public void hitWood (Vector3 pos)
	{
		myTransform.position = pos;
		
		// The integer Random.Range excludes its upper bound, so the index stays inside the array,
		// which must hold at least one clip.
		int randomSound = Random.Range(0, hitWoodSound.Length);
		audio.PlayOneShot(hitWoodSound[randomSound], hitWoodSoundVolume);
	}
	
	public void hitHard (Vector3 pos)
	{
		myTransform.position = pos;
		
		int randomSound = Random.Range(0, hitHardSound.Length);
		audio.PlayOneShot(hitHardSound[randomSound], hitHardSoundVolume);
	}
	
	public void hitPlayer (Vector3 pos)
	{
		myTransform.position = pos;
		
		int randomSound = Random.Range(0, hitPlayerSound.Length);
		audio.PlayOneShot(hitPlayerSound[randomSound], hitPlayerSoundVolume);
	}
}
