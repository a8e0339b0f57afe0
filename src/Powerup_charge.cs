/*
 * Sits under the player and, while the player is charging, hits touched enemies with damage,
 * knockback and an upward launch. Once the player has no charges left, it stops its particles and
 * destroys itself five seconds later.
 */
using UnityEngine;
using System.Collections;


public class Powerup_charge : MonoBehaviour 
{
	PlayerController pc;
	public ParticleSystem distanceEffect;

	void Start()
	{
		pc = transform.parent.GetComponent<PlayerController>();
	}

	void Update()
	{
		if(!pc)
		{
			return;
		}
		
		if(pc.chargesLeft <= 0)
		{
			// Disabling stops Update from starting the coroutine again, while the coroutine
			// already started keeps running.
			StartCoroutine(DestroyTimer());
			enabled = false;
		}
		
		//Start and stop ground sphere effect
		if(distanceEffect)
		{
			distanceEffect.enableEmission = pc.charging;
		}
	}
	
	//Apply damage to enemies inside its physics circle
	void OnTriggerEnter(Collider col)
	{
		Enemy enemy = col.GetComponent<Enemy>();
		if(enemy && GetComponentInParent<PlayerController>().charging)
		{
			if(col.GetComponent<ChargerAI>())
			{
				col.GetComponent<ChargerAI>().ForceChargeStop();
			}
			
			//Knockback direction
			Vector3 enemyPosition = enemy.transform.position;
			Vector3 targetPosition = transform.position;
			// Putting the origin at y = -5 tilts the knockback direction upward as well as away.
			targetPosition.y = -5f;
			Vector3 force = enemyPosition - targetPosition;
			
			enemy.TakeDamage(100f, 0.5f, string.Empty, true);
			enemy.StartCoroutine("Knockback", force);
			
			//Check if dead, in that case show explosion gibs
			DeathGibs gibs = col.transform.GetComponent<DeathGibs>();
			// Random.Range(0, 5) returns 0–4, so gibs play on roughly one kill in five.
			if (enemy.dead && gibs != null && Random.Range(0, 5) == 1)
			{
				StartCoroutine(gibs.ExplosionGibs());
			}
			
			// Horizontal offset from here to the enemy with a fixed 50 upward; an enemy 3 units
			// east gets (3, 50, 0) added to its velocity regardless of mass.
			Vector3 fDir = new Vector3(enemy.transform.position.x, 50, enemy.transform.position.z) - new Vector3(transform.position.x, 0, transform.position.z);
			enemy.GetComponent<Rigidbody>().AddForce(fDir, ForceMode.VelocityChange);
		}
	}

	IEnumerator DestroyTimer()
	{
		GetComponent<ParticleSystem>().enableEmission = false;
		
		yield return new WaitForSeconds(5);
		
		Destroy(gameObject);
	}
}
