/*
 * Runs one thrown or dropped explosive from spawn to blast. Start sets a fuse length by type and
 * Update counts it down. When it expires, Explode hands over to OnExplode, which either places a
 * pooled explosion loaded with this object's radius, damage, owner flag and blood-mist pool, or
 * spawns the implosion effect, and then destroys the object. Collisions set Impact, make mortars
 * blow at once and deal a small hit to an enemy that is struck.
 */
using UnityEngine;

public class GrenadeObject : MonoBehaviour {

	public AudioClip explosionSound;
	public AudioClip collisionSound;
	public AudioClip throwSound;

	public GameObject ExplosionEffect;
	
	[HideInInspector]
	public bool Impact;
	
	[HideInInspector]
	public bool player1;
	
	/// <summary>
	/// Seconds left on the fuse; once it drops below zero, Update forces the blast.
	/// </summary>
	private float explodeTimeoutMax;
	
	private bool explosionInProgress;

	private Transform previousTarget;
	
	private float originalDamage;
	
	[HideInInspector]
	public ObjectPool bloodmistPool;
	
	[HideInInspector]
	public ObjectPool explosionPool;
	
	private AudioSource audioSource;
	
	public GrenadeType type;
	
	public GameObject mortarMarker;

	public float radius =10f;

	public float damage = 200f;
	
	public enum GrenadeType {
		Grenade,
		TNT,
		Implosion,
		Molotov,
		Mortar,
	}
	
	public void Throw () {
		Impact = false;
		explodeTimeoutMax = 0.5f;
		audioSource.PlayOneShot(throwSound);
	}
	
	public void MortarDrop() {
		RaycastHit hit;
		// The marker sits 0.1 above the ground directly below, so ground at y 2 puts it at 2.1.
		if (Physics.Raycast(transform.position, -Vector3.up, out hit)){
			if (mortarMarker!=null){
				Vector3 pos = new Vector3 (hit.point.x, hit.point.y + 0.1f, hit.point.z);
				Instantiate(mortarMarker, pos , mortarMarker.transform.rotation);	
			}	
		}
		
		Impact = false;
		explodeTimeoutMax = 1.85f;
		// The fall to world y 0 takes 1.75 s, so the 1.85 s fuse runs 0.1 s past it.
		LeanTween.moveY(gameObject, 0, 1.75f);
	}
	
	// Use this for initialization
	void Start () {
		originalDamage = damage;
		audioSource = GetComponent<AudioSource>();
		
		// Molotov has no case here, so its fuse stays at zero and the first Update takes it below
		// zero.
		switch (type) {
			case GrenadeType.Grenade:
				Throw ();
				break;
			case GrenadeType.Mortar:
				MortarDrop ();
				break;
			case GrenadeType.TNT:
				explodeTimeoutMax = 3.0f;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				break;
			case GrenadeType.Implosion:
				explodeTimeoutMax = 0.7f;
				break;
		}
	}
	
	public void Explode() {
		if (explosionInProgress) {return;}
		
		if (!Impact) {
			// Before impact this does not detonate; it rearms a half-second fuse, and Update then
			// sets Impact and calls back in.
			explodeTimeoutMax = 0.5f;
		} else {
			OnExplode();
		}
	}
	
	private void OnExplode() {
		if (!explosionInProgress) {
			explosionInProgress = true;
			
			GameObject explosion;
			
			if (type != GrenadeType.Implosion) {
				explosion = explosionPool.GetNextObject();
				explosion.transform.position = gameObject.transform.position;
				explosion.transform.rotation = gameObject.transform.rotation;
				explosion.SetActive(true);
				explosion.GetComponent<ParticleSystemMultiplier>().multiplier = 1;
				
				ExplosionPhysicsForce physics = explosion.GetComponent<ExplosionPhysicsForce>();
				physics.player1 = player1;
				physics.explosionRadius = radius;
				physics.damage  = damage;
				physics.bloodmistPool = bloodmistPool;
				physics.giveScore = true;
				
			} else {
				explosion = Instantiate(ExplosionEffect, transform.position, transform.rotation) as GameObject;
			}

			// Played at the spot, not on this object's source, which goes with the object below.
			AudioSource.PlayClipAtPoint(explosionSound, transform.position);
		}
		
		// Runs even when a blast is already under way, so repeated calls still remove the object.
		Destroy(gameObject);
	}
	
	void OnCollisionEnter (Collision other) {
		switch (type){
			case GrenadeType.Mortar:
				// Unity applies Destroy at the end of the frame, so the rest of this method still
				// runs.
				OnExplode();
				break;
		}
		audioSource.PlayOneShot(collisionSound);
		Impact = true;
		
		Transform trans = other.collider.transform;
		
		Entity e = trans.GetComponent<Entity>();
		Enemy enemy = trans.GetComponent<Enemy>();
		
		// The Entity may sit on a parent of the struck collider, so this climbs the hierarchy. The
		// Enemy lookup checks only the struck collider.
		while (e == null && trans.parent) {
			trans = trans.parent;
			e = trans.GetComponent<Entity>();
		}
		
		if (e) {

			// A fixed 1-point hit, skipped for TNT and for dead targets.
			if (type != GrenadeType.TNT && !e.dead && enemy != null) {
				e.TakeDamage(1f, 0.5f, string.Empty, true);
			}

			if (enemy && enemy.dead) {
				trans.GetComponent<Enemy>().updateScore(player1, 1 , false);
				Debug.Log("grenade score for " + player1);
			}
		}
	}
	
	void Update () {
		
		explodeTimeoutMax -= Time.deltaTime;
		
		if (explodeTimeoutMax < 0 && !explosionInProgress) {
			Impact = true;
			Explode();
		}
	}

}
