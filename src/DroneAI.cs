/*
 * Drone enemy AI that runs the shared AI steps each frame while aiOn. When it is aggroed and
 * within attack range, it stops to turn and attack, and it fires twin pooled lasers from two fire
 * spots.
 */
using UnityEngine;

public class DroneAI : AI {

	private ObjectPool droneLaserPool;

	public Transform fireSpot1;
	public Transform fireSpot2;

	private float lookOffset = 0;

	// Use this for initialization
	void Start () {
		enemy = GetComponent<Enemy>();
		droneLaserPool =  ObjectPoolList.current.droneLasers;
	}

	// Update is called once per frame
	void Update () {
		if(aiOn){

			UpdateAnimState();
			FindPlayer();
			DetectPlayer();	
			CalculatePath();		
			FollowAndAttack();
		}
	}

	protected override void UpdateAnimState(){
		currentSpeed = Mathf.Abs(navMeshAgent.velocity.x) + Mathf.Abs(navMeshAgent.velocity.z);
		animator.SetFloat(speedHash, currentSpeed, 0.3f, Time.deltaTime);
	}

	protected override void FollowAndAttack(){

		if(navMeshAgent.enabled){
			if(dist <= attackRange && isAggroed){
				//pause moving
				navMeshAgent.updateRotation = false;
				navMeshAgent.Stop();
				

				if(!canAttack){
					// Random.Range with floats includes both ends, so rounding gives attack
					// variant 0, 1 or 2.
					randomNumber = Mathf.Round(Random.Range(0, 2));
					animator.SetFloat(randomAttackHash, randomNumber);
					canAttack = true;
				}
						
				if(canAttack){
					
					Vector3 relativePos = navMeshAgent.steeringTarget - myTransform.position;
					float angle = Vector3.Angle(relativePos, myTransform.forward);
					// The attack trigger fires only once the steering target lies within 5 degrees
					// of forward; until then canAttack stays true and the chosen variant is kept.
					if(angle < 5f){
						animator.SetTrigger(attackHash);
						canAttack = false;
					}

						
				}
				//rotate
				Quaternion look = Quaternion.LookRotation(navMeshAgent.steeringTarget - new Vector3(myTransform.position.x,0,myTransform.position.z) );
				// Yaw turns by at most angularSpeed times deltaTime degrees per frame, toward the
				// target plus the random lookOffset set by FireWeapons.
				myTransform.eulerAngles = Vector3.up * Mathf.MoveTowardsAngle(myTransform.eulerAngles.y, look.eulerAngles.y+lookOffset, navMeshAgent.angularSpeed * Time.deltaTime);
			}
			else{

				navMeshAgent.updateRotation = true;
				//keep moving
				navMeshAgent.Resume();
			}

			// Beyond 50 units the animator is switched off; beyond 100 the drone is deactivated.
			if(dist > 50){
				inRange = false;
				animator.enabled = false;
			}

			if(dist > 100){
				gameObject.SetActive(false);
			}
		}
	}

	public void FireWeapons(){

		// A new aim jitter of up to 4 degrees either way for the following turns.
		lookOffset = Random.Range(-4f, 4f);

		if(enemy.attackSounds.Length > 0 && enemy.audioSource){
			int s = Random.Range(0, enemy.attackSounds.Length);
			
			enemy.audioSource.clip = enemy.attackSounds[s];
			
			enemy.audioSource.Play();
		}

		GameObject g = droneLaserPool.GetNextObject();
		g.transform.position = fireSpot1.transform.position + transform.forward/2;
		g.transform.rotation = gameObject.transform.rotation;
		
		g.SetActive(true);
		// Both shots aim one unit above the closest player's position.
		g.GetComponent<EnemyBullet>().FireMe(10,0,0, closestPlayer.position + Vector3.up, transform);

		g = droneLaserPool.GetNextObject();
		g.transform.position = fireSpot2.transform.position + transform.forward/2;
		g.transform.rotation = gameObject.transform.rotation;
		
		g.SetActive(true);
		g.GetComponent<EnemyBullet>().FireMe(10,0,0, closestPlayer.position + Vector3.up, transform);
	}

}
