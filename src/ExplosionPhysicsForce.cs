/*
 * Pushes nearby rigidbodies and damages entities each time the object is enabled. OnEnable resets
 * the per-blast state and starts a coroutine that waits one frame, gathers colliders in a sphere
 * on the mask, pushes each distinct rigidbody once, and sends colliders close enough to HitEntity.
 * HitEntity reads the hitPoints and distance fields that the loop has just set for that collider,
 * so it belongs inside the loop. Afterwards the camera shakes harder for each pushed rigidbody,
 * and enough enemy kills set off a timed slow motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosionPhysicsForce : MonoBehaviour
{

	GameCamera cam;

	public float explosionForce = 4f;
	public float baseShakeForce = 0.5f;
	public bool shakeOn = true;
	public float slowMoBaseTime = 0.5f;
	public float maxSmowMoTime = 1f;

	public float explosionRadius = 5.0f;
	public float damage = 200;

	Transform myTransform;

	/// <summary>
	/// Entity roots already damaged in this blast; OnEnable clears it so the next blast can hit
	/// them again.
	/// </summary>
	List<Transform> previousTargets = new List<Transform>();

	public float upwardsModifier = 20f;
	public float inwardsModifier = 1f;

	float hitPoints;

	/// <summary>
	/// Enemies killed in this blast, compared with slowMoTriggerTreshold after the loop.
	/// </summary>
	int hitEnemyAmount;
	public int slowMoTriggerTreshold = 2;

	public bool player1;

	public GameObject bloodmist;

	[HideInInspector]
	public ObjectPool bloodmistPool;


	float distance;

	public bool giveScore = true;


    public bool moveCars;

    public bool enableSlowMo;


	public LayerMask mask;

	float enableTime;

	void Start()
	{
		myTransform = transform;

		cam = Camera.main.gameObject.GetComponent<GameCamera>();

		bloodmistPool = ObjectPoolList.current.bloodMistPool;

		explosionLight = GetComponent<Light>();

		coll = GetComponent<Collider>();
	}

    void OnEnable()
    {
        enableTime = Time.time;

        if(GetComponent<Light>())
        {
            GetComponent<Light>().intensity = 5;
        }

        StartCoroutine(StartExplosion());

        // StartCoroutine runs the coroutine only up to its first yield, so this reset happens
        // before the sphere test; only a value set after enabling, before that next frame, reaches
        // the car branch.
        moveCars = false;
        previousTargets.Clear();
        hitEnemyAmount = 0;
    }

	Light explosionLight;

	Collider coll;
    IEnumerator StartExplosion()
    {
		
		yield return null;
		float shakeForce = baseShakeForce;

		Collider[] allHitColls = Physics.OverlapSphere(myTransform.position, explosionRadius, mask.value);
		
		List<Rigidbody> rigidbodies = new List<Rigidbody>();
		
		foreach(Collider hitCol in allHitColls)
		{


			// get the closest point on this collider
			Vector3 closestPoint = hitCol.ClosestPointOnBounds(myTransform.position);
			// Measured to the nearest bounds point, so a large object counts as close even when
			// its centre is far; kept in a field for HitEntity's gib check.
			distance = Vector3.Distance(closestPoint, myTransform.position);
			
			// push each rigidbody once
			if(hitCol.attachedRigidbody	!= null && !rigidbodies.Contains(hitCol.attachedRigidbody) && hitCol != coll)
			{
				
				Rigidbody rb = hitCol.attachedRigidbody;
				rigidbodies.Add(hitCol.attachedRigidbody);
				
				Vector3 torqueDirection = rb.position - transform.position;
				

                // Cars get a flat horizontal push scaled by 8 minus distance, and only when that
                // is over 1, which means within 7 units; at distance 3 the offset is multiplied by
                // 5.
                if (rb.GetComponent<CarProp>() && moveCars)
					{
						Vector3 explodeePos = new Vector3(rb.transform.position.x, 0, rb.transform.position.z);
						Vector3 bombPos = new Vector3(transform.position.x, 0, transform.position.z);
						
						
						Vector3 forceDir = explodeePos - bombPos;
						
						float forceMultiplier = 8 - distance;
						
						if (forceMultiplier > 1f)
						{
							rb.AddForce((forceDir * forceMultiplier), ForceMode.VelocityChange);	
							rb.AddTorque((torqueDirection * forceMultiplier)/2, ForceMode.VelocityChange);
						}
					}else
				{ 
                    rb.AddExplosionForce(explosionForce, myTransform.position, explosionRadius, upwardsModifier, ForceMode.Impulse);
				}
                
				// Added on top of whichever push branch ran.
				rb.AddRelativeTorque(torqueDirection * 10000f);
				
				shakeForce += 0.1f;
			}
			
			
			// Damage falls linearly to zero at the radius: with the defaults, distance 2.5 gives
			// (1 - 0.5) * 200 = 100, and beyond about 4.78 it is 9 or less, so nothing is hit.
			hitPoints = 1 - Mathf.Clamp01(distance / explosionRadius);
			hitPoints *= damage;
			
			
			if (hitPoints > 9)
			{
				HitEntity(hitCol.transform);
			}
		}
		
		// Starting at 0.5 and rising by 0.1 for each pushed rigidbody, the force reaches the cap
		// at ten rigidbodies.
		shakeForce = Mathf.Clamp(shakeForce, 0, 1.5f);
		
		
		if(shakeOn)
			StartCoroutine(cam.Shake(0.4f, shakeForce));
		
        if(hitEnemyAmount > slowMoTriggerTreshold && enableSlowMo)
		{
			Time.timeScale = 0.3f;
			Time.fixedDeltaTime = 0.005f;
			
			// Three kills give 0.5 + 0.3 = 0.8 seconds, capped at maxSmowMoTime; WaitForSeconds
			// counts scaled time, so at a scale of 0.3 this lasts about 2.7 real seconds.
			float slowMo = Mathf.Clamp((slowMoBaseTime + 0.1f*hitEnemyAmount), 0, maxSmowMoTime);
			yield return new WaitForSeconds(slowMo);
			
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.01f;
			// Also cleared on each enable, so kills from an explosion below the threshold do not
			// carry into the next one.
			hitEnemyAmount = 0;
		}
		
       
    }


	void Update()
	{
		if(explosionLight!=null)
		{
			// Lerp clamps its parameter to 0..1, so the light fades from 5 to 0 over the first
			// second after enabling.
			explosionLight.intensity = Mathf.Lerp(5, 0, Time.time - enableTime);
		}

	}
    /* Hit pseudoalgo:
	 * 1. Get entity from transform
	 * 1.5 Check if we already hit this entity,
	 * 2. If entity isn't dead, tell it we hit it.
	 * When done, add object to hit list.
	 */
	
	private void HitEntity(Transform hitTransform)
	{
		
		// 1.
		Entity ent = hitTransform.GetComponent<Entity>();
		// Climbs the parents until an Entity is found or the root is reached, so several colliders
		// of one character all count as the same target.
		while (ent == null && hitTransform.parent)
		{
			hitTransform = hitTransform.parent;
			ent = hitTransform.GetComponent<Entity>();
		}
		
		// 1.5
		foreach (Transform t in previousTargets)
		{
			if (hitTransform == t)
				return;
		}
		
		// The list is cleared on each enable, so a transform is hit at most once a blast.
		previousTargets.Add(hitTransform);
		Enemy enemy = hitTransform.GetComponent<Enemy>();
		
		// 2
		if (ent && !ent.dead)
		{
			if (hitTransform.GetComponent<Player>())
				ent.TakeDamage(hitPoints/20, 0.2f, name, true);
			else
				ent.TakeDamage(hitPoints, 0.2f, name, true);
			if (enemy && ent.dead)
			{
				hitEnemyAmount++;
				
				if(giveScore)
					ent.updateScore(player1, 1, false);
			}
		}
		
		if (enemy)
		{
			// The blood mist appears one unit above the entity and faces its way; gibs play only
			// for dead enemies within 2 units of the blast.
			Vector3 hitPos = ent.transform.position + Vector3.up;
			GameObject bm = bloodmistPool.GetNextObject();
			
			bm.transform.position = hitPos;
			
			bm.transform.rotation = ent.transform.rotation;
			bm.SetActive(true);
			
			bm.GetComponent<ParticleSystem>().Play();
			
			DeathGibs gibs = hitTransform.GetComponent<DeathGibs>();
			
			if (enemy.dead && gibs != null && distance < 2)
				StartCoroutine(gibs.ExplosionGibs());
		}
	}

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0.5f, 0, 0.4f);
        Gizmos.DrawSphere(transform.position, explosionRadius);
    }

}
