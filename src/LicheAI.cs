/*
 * Drives a lich enemy that chases the nearest player over the NavMesh, fires two beams from its
 * fire spots and now and then teleports near the player. Update runs the inherited
 * find-detect-path-follow chain, counts down the teleport cooldown, and each frame re-aims both
 * LicheLaser scripts and their line renderers at laserTarget, clipping the end point to the first
 * obstacle. FollowAndAttack starts beamCooldown, which opens a two-second firing window and
 * launches moveLaserTarget to sweep the target across the player. The firing, porting and isBusy
 * flags are shared between these coroutines and Update, so a teleport cancels firing and no beam
 * can start while the lich is busy.
 */
using UnityEngine;
using System.Collections;

public class LicheAI : AI 
{
	private bool firing;
	private bool porting;
    /// <summary>
    /// Seconds left before the next teleport; it starts at zero, so the first teleport can happen
    /// as soon as a player is within 30 units.
    /// </summary>
    private float teleCool;
	
	private ObjectPool licheLaserPool;
	public Transform fireSpot1;
	public Transform fireSpot2;
    public float teleportRange = 10;
    public GameObject teleportEffect;
    public GameObject teleportEffect2;

    public GameObject laser;
    private LicheLaser laserScript1;
    private LicheLaser laserScript2;
    private LineRenderer laserLine1;
    private LineRenderer laserLine2;
	
	public GameObject laserEffect1;
	public GameObject laserEffect2;
    public GameObject laser2;
	
	public GameObject laserTarget;
    public GameObject laserTarget2;

    public AudioClip teleportClip;
    public AudioClip landingClip;
	
	// Use this for initialization
	void Start () 
	{
		isBusy = false;
		enemy = GetComponent<Enemy>();
		// Only the first laser's script receives this component's damage value.
		laser.GetComponentInChildren<LicheLaser>().damage = damage;
	    laserScript1 = laser.GetComponentInChildren<LicheLaser>();
	    laserScript2 = laser2.GetComponentInChildren<LicheLaser>();
	    laserLine1 = laser.GetComponentInChildren<LineRenderer>();
	    laserLine2 = laser2.GetComponentInChildren<LineRenderer>();
		// Muzzle particles stay off until OnEnable or beamCooldown plays them.
		fireSpot1.gameObject.GetComponentInChildren<ParticleSystem>().Stop();			
		fireSpot2.gameObject.GetComponentInChildren<ParticleSystem>().Stop();
	}
	void OnDisable()
	{
		// Stops muzzle particles and hides both hit effects so a reactivated lich starts with no
		// beam visuals; the null checks let this run even when a child is missing.
		if(fireSpot1.gameObject.GetComponentInChildren<ParticleSystem>()!=null)
		{
			fireSpot1.gameObject.GetComponentInChildren<ParticleSystem>().Stop();			
		}
		if(fireSpot2.gameObject.GetComponentInChildren<ParticleSystem>()!=null)
		{
			fireSpot2.gameObject.GetComponentInChildren<ParticleSystem>().Stop();
		}
		if(laserEffect1!=null)
		laserEffect1.SetActive(false);
		if(laserEffect2!=null)
		laserEffect2.SetActive(false);
		
		
	}
	void OnEnable()
	{
		// Resets all attack and teleport flags so a re-enabled lich starts idle rather than
		// mid-beam or mid-teleport.
		inRange = false;
		canAttack = false;
		betrayer = false;
		firing = false;
		porting = false;
		
		// Random.Range with ints excludes the upper bound, so every index picked is a valid clip.
		if(enemy.aggroSounds.Length > 0 && enemy.audioSource)
		{
			int randomClip = Random.Range(0,enemy.aggroSounds.Length);
			enemy.audioSource.PlayOneShot(enemy.aggroSounds[randomClip]);
		}
		UpdateAnimState();				
		laserEffect1.SetActive(false);
		laserEffect2.SetActive(false);
		fireSpot1.gameObject.GetComponentInChildren<ParticleSystem>().Play();			
		fireSpot2.gameObject.GetComponentInChildren<ParticleSystem>().Play();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(aiOn)
		{
		isAggroed = true;
		UpdateAnimState();		
		FindPlayer();
		DetectPlayer();
		CalculatePath();				
		FollowAndAttack();		
		
		if(teleCool > 0)
		{
			teleCool -= Time.deltaTime;
		}
		
	    // Teleport only triggers within 30 units of the player; the new 6 to 10 second cooldown
	    // starts counting at once, so it overlaps the roughly 2.4 seconds the teleport itself
	    // takes.
	    if(teleCool <= 0 && !porting && dist < 30)
		{			
			teleCool = Random.Range(6f,10f);
			porting = true;
			firing = false;
			isBusy = true;

		    // The beams are cut instantly rather than faded, so none trails behind the lich as it
		    // rises.
		    laserScript1.stopLaser(true);
		    laserScript2.stopLaser(true);			    					    
		    
			laserEffect1.SetActive(false);
			laserEffect2.SetActive(false);				
			StartCoroutine(Teleport());
		}
	    // Both beams aim at laserTarget; their origins follow the fire spots every frame so the
	    // beams stay attached while the lich moves or turns.
	    laserScript1.origin = fireSpot1.position;
	    laserScript1.target = laserTarget.transform.position;
	    laserLine1.SetPosition(0, fireSpot1.position);

	    RaycastHit hit;
	    Vector3 effectPos = laserTarget.transform.position;	    

	    Debug.DrawLine(fireSpot1.position, effectPos, Color.green);
	    // The linecast against visionIgnoreMask shortens the visible beam and moves the hit effect
	    // to the first obstacle; with no hit the end stays on laserTarget.
	    if (Physics.Linecast(fireSpot1.position, effectPos, out hit, visionIgnoreMask))
	    {
		    effectPos = hit.point;			    
	    }					    	 

	    laserEffect1.transform.position = effectPos;

	    laserLine1.SetPosition(1, effectPos);


	    laserScript2.origin = fireSpot2.position;
	    laserScript2.target = laserTarget.transform.position;
	    laserLine2.SetPosition(0, fireSpot2.position);
	    effectPos = laserTarget.transform.position;	    
	    Debug.DrawLine(fireSpot2.position, effectPos,Color.blue);
	
	    if (Physics.Linecast(fireSpot2.position, effectPos, out hit, visionIgnoreMask))
	    {
		    effectPos = hit.point;			    
	    }					    	 
	    
	    laserEffect2.transform.position = effectPos;

	    laserLine2.SetPosition(1, effectPos);


	    // Outside a firing window the beams are told to fade every frame, so they shrink away
	    // after beamCooldown ends and then stay at zero width.
	    if(!firing)
		{
		    laserScript1.stopLaser(false);
		    laserScript2.stopLaser(false);
		}
		}
		// With the AI switched off both beams are cut immediately.
		if(!aiOn)
		{
			Debug.Log("AIOFF");
			laserScript1.stopLaser(true);
		    laserScript2.stopLaser(true);
		}
		
		// A lich more than 200 units from its player is deactivated, which runs OnDisable and
		// stops its effects.
		if(dist > 200)
		{
			gameObject.SetActive(false);
		}		
	}

    override protected void UpdateAnimState()
	{
		// Speed is the sum of absolute X and Z velocity, not the vector length: a velocity of (3,
		// 0, -4) gives 7 rather than 5. The animator value is damped over 0.3 seconds.
		currentSpeed = Mathf.Abs(navMeshAgent.velocity.x) + Mathf.Abs(navMeshAgent.velocity.z);
		animator.SetFloat(speedHash,currentSpeed, 0.3f,Time.deltaTime);		
	}

	protected IEnumerator Teleport()
	{
		// The destination is a random point up to teleportRange along X and Z around the player at
		// the player's height; heaven is 30 units straight above the lich's current spot and
		// serves as the apex of the jump.
		Vector3 destination = new Vector3(closestPlayer.position.x + Random.Range(-teleportRange,teleportRange),closestPlayer.position.y,closestPlayer.position.z + Random.Range(-teleportRange,teleportRange));
		  Vector3 heaven = new Vector3 (transform.position.x, transform.position.y+30, transform.position.z);
		NavMeshHit nHit;
		// Area mask 1 limits the sample to the first NavMesh area. On failure the teleport is
		// dropped and the next one is tried after the cooldown.
		if(!NavMesh.SamplePosition(destination, out nHit, 555.0f, 1))
		{
			// Clearing porting and isBusy here lets Update and FollowAndAttack carry on as if no
			// teleport had started.
			Debug.LogWarning("<b>Bad lich teleport destination</b>", gameObject);
			porting = false;
			isBusy = false;
			yield break;
		}
		
		
		enemy.audioSource.clip = teleportClip;
		enemy.audioSource.pitch = Random.Range(0.6f,1.3f);
		enemy.audioSource.Play();
		  
		


		// The agent is disabled so it does not fight the LeanTween movement through the air; the
		// rigidbody is made non-kinematic for the same flight.
		navMeshAgent.enabled = false;
		// The landing uses the sampled NavMesh point, which can lie up to 555 units from the
		// random point.
		destination = nHit.position;
		 
		  
		GetComponentInChildren<Renderer>().shadowCastingMode =UnityEngine.Rendering.ShadowCastingMode.Off;
				
		GetComponent<Rigidbody>().isKinematic = false;
		Instantiate(teleportEffect, transform.position + new Vector3(0,1,0), transform.rotation);
		LeanTween.move(gameObject, heaven, 2).setEase(LeanTweenType.easeInOutQuad);	
		
		  
		// Timeline: the rise tween runs for 2 s; at 0.7 s the agent is warped to the apex; at 1.7
		// s the arrival effect spawns and a 1 s descent tween starts; at 2.4 s the agent is
		// re-enabled and warped onto the landing point.
		yield return new WaitForSeconds(0.7f);		
		navMeshAgent.Warp(heaven);		
		yield return new WaitForSeconds(1f);
		Instantiate(teleportEffect2, destination + new Vector3(0,1,0), transform.rotation);
		LeanTween.move(gameObject, destination, 1.0f).setEase(LeanTweenType.easeInOutQuad);		
		yield return new WaitForSeconds(0.7f);
		navMeshAgent.enabled = true;
		navMeshAgent.Warp(destination);
		  // Stop keeps the agent from resuming an earlier path right after landing.
		  navMeshAgent.Stop();

		enemy.audioSource.clip = landingClip;
		enemy.audioSource.pitch = Random.Range(0.6f,1.3f);
		enemy.audioSource.Play();
		  
		  
		GetComponent<Rigidbody>().isKinematic = true;  
		GetComponentInChildren<Renderer>().shadowCastingMode =UnityEngine.Rendering.ShadowCastingMode.On;
		
		// Re-anchors the first beam at its fire spot immediately, before Update runs again.
		laserScript1.origin = fireSpot1.position;
		laserLine1.SetPosition(0, fireSpot1.position);
			

		// Clearing porting and isBusy reopens both the teleport check in Update and firing in
		// FollowAndAttack.
		porting = false;
		isBusy = false;
		laserEffect1.SetActive(false);
		laserEffect2.SetActive(false);				
	  }
	
	
	/// <summary>
	/// This places both targets at a random XZ offset of -3 to 2 from the player, one unit above
	/// the player, then sweeps them back over 1 to 2 seconds.
	/// </summary>
	private IEnumerator moveLaserTarget()
	{
		Vector3 targetPos = closestPlayer.position;

		Vector3 offset = new Vector3(Random.Range(-3,3),1,Random.Range(-3,3));
		laserTarget.transform.position = closestPlayer.position + offset;
		laserTarget2.transform.position = closestPlayer.position + offset; 
		// Example: with the player at (10, 0, 5) and offset (-3, 1, 2), both targets jump to (7,
		// 1, 7) and sweep to (10, 1, 5), one unit above where the player stood when the sweep
		// began.
		Vector3 newSpot = new Vector3(laserTarget.transform.position.x - offset.x,laserTarget.transform.position.y,laserTarget.transform.position.z - offset.z);
		float waitTime = Random.Range(1f,2f);		
		LeanTween.move(laserTarget, newSpot, waitTime).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.move(laserTarget2, newSpot, waitTime).setEase(LeanTweenType.easeInOutQuad);
		yield return new WaitForSeconds(2f);		
		// Only laserTarget snaps back to the lich after 2 s; laserTarget2 stays at the sweep's end
		// point.
		laserTarget.transform.position = transform.position;
	}
	
	
	protected override void FollowAndAttack()
	{
		// Nothing happens while the agent is disabled (as during a teleport), while not aggroed,
		// or while off the NavMesh.
		if( !navMeshAgent.enabled || !isAggroed || !navMeshAgent.isOnNavMesh)
		{
			return;
		}
		
		Debug.DrawLine(fireSpot1.position, closestPlayer.position, Color.white);	
		// Any collider on visionIgnoreMask between the first fire spot and the player counts as a
		// blocking wall.
		bool wallClose = Physics.Linecast(fireSpot1.position, closestPlayer.position, visionIgnoreMask);
		
		// This branch and the chase branch below are complementary: in range with clear sight the
		// lich stands and fires, otherwise it chases.
		if(dist <= attackRange && !wallClose)
		{			
			// Halving every frame lets the agent coast to a stop, for example 8, 4, 2, 1, instead
			// of halting dead.
			navMeshAgent.velocity = navMeshAgent.velocity/2;

			if(!firing&&!isBusy)
			{
				navMeshAgent.Stop();

				if(!canAttack)
				{
					randomNumber = Mathf.Round(Random.Range(0, 2));
					canAttack = true;
				}
				// canAttack is set and cleared within the same call, so every frame that reaches
				// here with firing and isBusy false starts a new beam.
				if (canAttack && !isBusy)
				{	            
					//Stuff for when the Lich is attacking
					canAttack = false;	
					// beamCooldown sets firing at once, so this block cannot run again during its
					// two seconds.
					StartCoroutine(beamCooldown());	
					laserEffect1.SetActive(true);
					laserEffect2.SetActive(true);
				}
			}
			
			// Only the yaw of this look rotation is used; the turn rate is five times the agent's
			// angularSpeed, in degrees per second.
			Quaternion neededRotation = Quaternion.LookRotation(closestPlayer.position - new Vector3(myTransform.position.x, 0, myTransform.position.z));
			myTransform.eulerAngles = Vector3.up * Mathf.MoveTowardsAngle(myTransform.eulerAngles.y,neededRotation.eulerAngles.y, navMeshAgent.angularSpeed * Time.deltaTime * 5);
		}
		
	
		
		if(wallClose || dist > attackRange)
		{	
			// Resume undoes the Stop issued when the lich began firing or landed.
			navMeshAgent.SetDestination(closestPlayer.position);
			navMeshAgent.Resume();
		}	
	}

	
	private IEnumerator beamCooldown()
	{
		// firing is set first so FollowAndAttack and Update see the window as open on this same
		// frame.
		firing = true;
		StartCoroutine(moveLaserTarget());
		
	    laserScript1.startLaser();
	    laserScript2.startLaser();
		fireSpot1.gameObject.GetComponentInChildren<ParticleSystem>().Play();
		fireSpot2.gameObject.GetComponentInChildren<ParticleSystem>().Play();
		if(enemy.attackSounds.Length > 0 && enemy.audioSource)
		{
			int randomClip = Random.Range(0,enemy.attackSounds.Length);
			enemy.audioSource.clip = enemy.attackSounds[randomClip];
			enemy.audioSource.Play();
		}
		
		// After two seconds of firing the beams fade out rather than being cut.
		yield return new WaitForSeconds(2);
		firing = false;
	    laserScript1.stopLaser(false);
	    laserScript2.stopLaser(false);
		fireSpot1.gameObject.GetComponentInChildren<ParticleSystem>().Stop();			
		fireSpot2.gameObject.GetComponentInChildren<ParticleSystem>().Stop();
	}
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// Draws the laser target as a red sphere of radius 1 in the Scene view.
		Gizmos.DrawSphere(laserTarget.transform.position, 1f);
	}
    
}
