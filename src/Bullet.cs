/*
 * Moves a pooled projectile and resolves its hits. FixedUpdate ray-casts the distance covered in
 * each physics step, so a bullet moving farther than its own smallest half-extent still registers
 * what it passed. OnCollisionEnter catches plain contacts, and both paths go through HitEntity,
 * which applies impulse, damage, effect variants and penetration. FireMe arms a pooled bullet: it
 * sets damage and owner, resets hit state and activates the object, so OnEnable starts the
 * lifetime. The bullet deactivates itself on expiry, on a non-enemy surface, or when soft
 * penetration runs out, and OnDisable clears the effect flags so a reused bullet starts plain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float damage;
	public float penetrationSoft;
	public float penetrationHard;
	public GameObject woodFX;
	public bool player1;
	public float disableAfter = .5f;
	public float skinWidth = .1f;
	/// <summary>
	/// Last root transform hit in this flight; a repeat hit on it is ignored, and because it is
	/// null until the first penetrating hit, leech heals only once per bullet.
	/// </summary>
	private Transform previousTarget;
	public LayerMask layerMask;
	/// <summary>
	/// Smallest half-extent of the collider bounds; steps shorter than this skip the ray cast, and
	/// partialExtent is how far short of a wall's hit point a stopped bullet is placed.
	/// </summary>
	private float minimumExtent;
	private float partialExtent;
	private float sqrMinimumExtent;
	private Vector3 previousPosition;
	private Rigidbody myRigidbody;
	private Vector3 movementThisStep;
	private float movementSqrMagnitude;
	private RaycastHit hitInfo;
	private float movementMagnitude;
	private float timer;
	private TrailRenderer tr;
	public AudioCenter audioCenter;
	public ObjectPool bloodPool;
	public ObjectPool smallBloodmist;
	public ObjectPool impactPool;

	public List<GameObject> players;

	public bool fireBullet;
	public bool electricBullet;
	public bool explosiveBullet;
	public bool leechBullet;

	public GameObject flames;
	public GameObject sparks;

	public ObjectPool explosiveBulletsPool;
	public GameObject explosion;
	public AudioClip explosionSound;
	public float explosionRadius = 5;
	public float explosionDamage = 10;
	[Range(0f, 1f)]
	public float explosionVolume = 1;

	public bool bazooka = false;

	void Start () {
	}
	
	void Awake()
	{
		tr = GetComponent<TrailRenderer>();
		players = Player.players;
		myRigidbody = GetComponent<Rigidbody>();
		previousPosition = myRigidbody.position;
		// Example: extents 0.05, 0.05 and 0.2 with skinWidth 0.1 give minimumExtent 0.05,
		// partialExtent 0.045 and sqrMinimumExtent 0.0025.
		minimumExtent = Mathf.Min(Mathf.Min(GetComponent<Collider>().bounds.extents.x, GetComponent<Collider>().bounds.extents.y), GetComponent<Collider>().bounds.extents.z);
		partialExtent = minimumExtent * (1.0f - skinWidth);
		sqrMinimumExtent = minimumExtent * minimumExtent;
		audioCenter = AudioCenter.current;
		impactPool = ObjectPoolList.current.impactPool;
		bloodPool = ObjectPoolList.current.bloodPool;
		smallBloodmist = ObjectPoolList.current.bloodMistPoolSmall;
		explosiveBulletsPool = ObjectPoolList.current.explosiveBulletsPool;
	}

	void OnEnable()
	{
		tr.enabled = true;
		previousPosition = myRigidbody.position;
		timer = 0;
		movementMagnitude = 0;
		movementSqrMagnitude = 0;
		// timer holds the absolute time of expiry, e.g. enabled at 12.0 s with disableAfter 0.5
		// the bullet expires after 12.5 s.
		timer = Time.time + disableAfter;
	}

	void OnDisable()
	{
		tr.enabled = false;
		previousPosition = Vector3.zero;
		fireBullet = false;
		electricBullet = false;
		explosiveBullet = false;
		leechBullet = false;
	}
	
	void FixedUpdate () 
	{
		movementThisStep = myRigidbody.position - previousPosition;
		movementSqrMagnitude = movementThisStep.sqrMagnitude;
		if (movementSqrMagnitude > sqrMinimumExtent)
		{	
			movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
			// The ray starts at the last position and runs along this step's movement for exactly
			// its length, so it covers only the path flown since the previous step.
			if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value))
			{
				HitEntity(hitInfo.collider.transform);
			}
		}
		// Updated every step, hit or not, so the next ray starts where this one ended.
		previousPosition = myRigidbody.position;		
	}

	void Update()
	{
		if(timer < Time.time)
		{
			// On expiry a bazooka round explodes where it is; any other bullet just deactivates.
			if(bazooka)
			{
				BazookaExplosion();
			}

			gameObject.SetActive(false);
		}
	}

	void OnCollisionEnter(Collision hitCollision)
	{
		Transform hitTransform = hitCollision.collider.transform;
		// A plain collision records no ray hit, and its step is the one that led here, even when it
		// was too short for the ray cast.
		hitInfo = new RaycastHit();
		movementThisStep = myRigidbody.position - previousPosition;
		movementMagnitude = movementThisStep.magnitude;
		if (bazooka) {
			BazookaExplosion();
		}
		HitEntity (hitTransform);
	}

	/// <summary>
	/// Walks up the parents to find the Entity owning the collider, so a hit on a child part
	/// damages the whole body, while impulse goes to the rigidbody on the collider actually hit.
	/// Enemies take directional damage plus the bullet's effect variants; other entities take plain
	/// damage. Afterwards a non-enemy hit with measured movement stops the bullet at the surface,
	/// and any other hit spends one soft penetration.
	/// </summary>
	void HitEntity(Transform hitTransform)
	{
		// A zero point means no ray hit was recorded (a collision or a freshly fired bullet), so
		// the bullet's own position is used as the contact point.
		if (hitInfo.point == Vector3.zero)
		{
			hitInfo.point = transform.position;
		}
		Quaternion contactRotation = Quaternion.identity;
		
		// Direction from previousPosition to the current position with its y set to 0; it orients
		// the damage direction, the wood effect and the impact effect.
		contactRotation = Quaternion.LookRotation( new Vector3(transform.position.x, 0, transform.position.z) - previousPosition);
		Transform checkTransform = hitTransform;
		Entity hitEntity = hitTransform.GetComponent<Entity>();
		while(hitEntity == null && hitTransform.parent)
	   	{
			hitTransform = hitTransform.parent;
		    hitEntity = hitTransform.GetComponent<Entity>();
		}
	
		Enemy tempEnemy = hitTransform.GetComponent<Enemy>();
			
		if (hitTransform != previousTarget)
		{
			Rigidbody rigidbody = checkTransform.GetComponent<Rigidbody>();
			if(rigidbody)
			{
				if(tempEnemy)
				{
					// Enemies are pushed five times harder than other bodies: 25 versus 5 times
					// this step's movement.
					rigidbody.AddForce(movementThisStep * 25, ForceMode.Impulse);
				}
				else
				{
					rigidbody.AddForce(movementThisStep * 5, ForceMode.Impulse);
				}
			}
			if(hitEntity && !hitEntity.dead)
			{
				if (tempEnemy)
				{
					if (!hitEntity.immortal)
					{
						hitEntity.TakeDamageFromDirection(damage, contactRotation, hitInfo.point, 0.2f);
						if (tempEnemy.bloodEffects)
						{
							GameObject bm = smallBloodmist.GetNextObject();
							bm.transform.position = hitInfo.point;
							bm.SetActive(true);
						}

						if (fireBullet)
						{
							GameObject newFX = (GameObject) Instantiate(flames, tempEnemy.transform.position, tempEnemy.transform.rotation);
							newFX.transform.parent = tempEnemy.transform;
							newFX.GetComponent<Firedamage>().burning = true;
							newFX.GetComponent<Firedamage>().immortal = false;
							Renderer[] rendererComponents = tempEnemy.GetComponentsInChildren<Renderer>();
							
							foreach (Renderer component in rendererComponents)
							{
								// Each renderer's material colour on a burning enemy is set to
								// near black.
								component.material.color = new Color(0.1f, 0.1f, 0.1f, 0);
							}
						}
						if (electricBullet)
						{
							GameObject newFX = (GameObject) Instantiate(sparks, tempEnemy.transform.position, tempEnemy.transform.rotation);
							newFX.transform.parent = tempEnemy.transform;
							newFX.GetComponent<Lightningdamage>().looping = true;
						}

						if (explosiveBullet)
						{
							explosion = explosiveBulletsPool.GetNextObject();
							explosion.transform.position = transform.position;
							explosion.transform.rotation = transform.rotation;
							explosion.SetActive(true);
							// Explosive rounds spawn a half-scale pooled explosion that carries
							// the shooter, radius and damage and awards score.
							explosion.GetComponent<ParticleSystemMultiplier>().multiplier = 0.5f;
							ExplosionPhysicsForce tempEPF = explosion.GetComponent<ExplosionPhysicsForce>();
							tempEPF.player1 = player1;
							tempEPF.explosionRadius = explosionRadius;
							tempEPF.damage = explosionDamage;
							tempEPF.giveScore = true;
						}

						if (leechBullet && previousTarget == null)
						{
							if (player1)
							{
								// SMG shooters leech half as much, 5% of damage instead of 10%,
								// e.g. 20 damage passes 1 instead of 2 to LifeLeech.
								if (players[0].GetComponent<Player>().pc.primaryGun.name == "SMG(Clone)")
								{
									players[0].GetComponent<Player>().LifeLeech(damage * 0.05f);
								}
								else
								{
									players[0].GetComponent<Player>().LifeLeech(damage * 0.1f);
								}
							}
							
							if(!player1 && !Settings.singleplayerMode)
							{
								if (players[1].GetComponent<Player>().pc.primaryGun.name == "SMG(Clone)")
								{
									players[1].GetComponent<Player>().LifeLeech(damage * 0.05f);
								}
								else
								{
									players[1].GetComponent<Player>().LifeLeech(damage * 0.1f);
								}
							}
							
						}
					}
				}
				else
				{
					hitEntity.TakeDamage(damage, 0.2f);
				}

				
				// wood blocks break on player1 or player2 shot
				if (hitTransform.GetComponent<ObjectExplodeEnable>())
				{
					Instantiate(woodFX, hitInfo.point, contactRotation);
				}
				// Score goes to the shooter when this hit left the entity dead.
				if(hitEntity.dead)
				{
					hitEntity.updateScore(player1, 1, false);
				}

			}
		
			if (!tempEnemy && movementMagnitude > 0)
			{
				// The bullet is pulled back along its path to partialExtent short of the hit
				// point, and the impact effect is turned 180 degrees about up to face back the way
				// it came.
				myRigidbody.position = hitInfo.point - (movementThisStep / movementMagnitude) * partialExtent;
				audioCenter.hitHard(transform.position);
				tr.enabled = false;
				contactRotation *= Quaternion.AngleAxis(180, transform.up);
				GameObject impact = impactPool.GetNextObject();
				impact.transform.position = hitInfo.point;
				impact.transform.rotation = contactRotation;
				impact.SetActive(true);
				impact.GetComponent<ParticleSystem>().Emit(1);
				if (bazooka) {
				BazookaExplosion();
				}
				this.gameObject.SetActive(false);
			}
			else
			{
				// penetrationSoft counts the remaining targets the bullet may pass: starting at 2,
				// it passes the first and stops in the second (2 to 1, then 1 to 0).
				penetrationSoft--;
				if (penetrationSoft < 1 )
				{
					if (bazooka) {
						BazookaExplosion();
					}
					gameObject.SetActive(false);	
					return;
				}
				previousTarget = hitTransform;
				// A bullet whose last measured squared step was under 3 (about 1.73 units) also
				// stops here instead of flying on.
				if (movementSqrMagnitude < 3)
				{
					if (bazooka) {
						BazookaExplosion();
					}
					gameObject.SetActive(false);
					return;
				}
				
			}
			
			
		}
	}

	/// <summary>
	/// Arms a pooled bullet. Fields are set before SetActive(true) so OnEnable computes expiry from
	/// the new bulletLifetime; velocity is zeroed so speed from the previous flight is not added,
	/// and the impulse of 10 along forward is applied after activation.
	/// </summary>
	public void FireMe(float dmg, float ps, float ph, bool p1, float bulletLifetime)
	{
		damage = dmg;
		penetrationSoft = ps;
		penetrationHard = ph;
		player1 = p1;
		disableAfter = bulletLifetime;
		previousPosition = transform.position;
		movementThisStep = transform.position;
		myRigidbody.velocity = Vector3.zero;
		movementMagnitude = 0;
		movementSqrMagnitude = 0;
		hitInfo = new RaycastHit();
		previousTarget = null;
		gameObject.SetActive(true);
		myRigidbody.AddForce(transform.forward * 10, ForceMode.Impulse);
	}

	/// <summary>
	/// Also disables the bullet, so later SetActive(false) calls on the same path are repeats, and a
	/// later call on the same hit (a collision goes on into HitEntity) spawns no second explosion.
	/// </summary>
	public void BazookaExplosion() {
		if (!gameObject.activeSelf) {
			return;
		}
		explosion = explosiveBulletsPool.GetNextObject();
		explosion.transform.position = transform.position;
		explosion.transform.rotation = transform.rotation;
		explosion.SetActive(true);
		explosion.GetComponent<ParticleSystemMultiplier>().multiplier = 0.5f;
		ExplosionPhysicsForce tempEPF = explosion.GetComponent<ExplosionPhysicsForce>();
		tempEPF.player1 = player1;
		tempEPF.explosionRadius = explosionRadius;
		tempEPF.damage = explosionDamage;
		tempEPF.giveScore = true;
		this.gameObject.SetActive(false);
	}
}
