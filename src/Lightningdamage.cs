/*
 * Electric effect that stuns and damages enemies. When its trigger touches an Enemy without a
 * lightning effect, it damages and stuns it and attaches a looping copy of the sparks prefab; that
 * copy, parented under the enemy, then damages its parent Entity about once a second until it is
 * removed after five seconds.
 */
using UnityEngine;
using System.Collections;

public class Lightningdamage : MonoBehaviour 
{
	public int lightningDamage = 10;
	public float stunDuration = 3; 
	public float fireFreq = 0.1f;
	public bool looping;
	public GameObject sparks; 
	
	private float nextFireTime = 0;
	
	void Start () 
	{
		// An instance under an Enemy-tagged parent is an attached copy: its collider is turned off
		// after 0.2 s and the component destroyed after 5 s.
		if(transform.parent.tag == "Enemy")
		{
			StartCoroutine(StopIfEnemy());
		}
		
		if(GetComponent<AudioSource>() == null)
		{
			gameObject.AddComponent<AudioSource>();
		}
	}
	void OnDisable()
	{
		Destroy(gameObject);
	}
	
	IEnumerator StopIfEnemy()
	{
		Destroy(this,5.0f);
		yield return new WaitForSeconds(0.2f);
		GetComponent<Collider>().enabled = false;
	}

	void Update () 
	{
		if(looping)
		{
			// A tick fires once nextFireTime plus fireFreq has passed; with nextFireTime set one
			// second ahead and fireFreq 0.1, ticks come about 1.1 s apart.
			if(Time.time - fireFreq > nextFireTime)
			{
				while(nextFireTime < Time.time)
				{
					nextFireTime = Time.time - Time.deltaTime;
					
					Entity entity =  GetComponentInParent<Entity>();
					if(entity)
					{
						entity.TakeDamage(lightningDamage, 10, name, true);
					}
					
					nextFireTime = Time.time + 1;	
					StartCoroutine(Nudge());
				}
			}
		}
		else
		{
			if(Time.time - fireFreq > nextFireTime)
			{
				while(nextFireTime < Time.time)
				{
					nextFireTime = Time.time - Time.deltaTime;
				
					nextFireTime = Time.time + 1;	
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider collision)
	{
		Transform hitTransform = collision.transform;
		Entity entity =  hitTransform.GetComponent<Entity>();
		Enemy enemy = hitTransform.GetComponent<Enemy>();
		while(entity == null && hitTransform.parent) 
		{
			hitTransform = hitTransform.parent;
			entity = hitTransform.GetComponent<Entity>();
			enemy = hitTransform.GetComponent<Enemy>();
		}
		
		// Checking for an existing Lightningdamage stops a second spark from being attached to an
		// enemy that is already shocked.
		if(enemy && ! enemy.GetComponentInChildren<Lightningdamage>())
		{
			enemy.TakeDamage(lightningDamage,stunDuration, string.Empty, true);
			GameObject spark = Instantiate(sparks, enemy.transform.position, enemy.transform.rotation) as GameObject;
			spark.transform.parent = enemy.transform;
			spark.GetComponentInChildren<Lightningdamage>().looping = true;
			spark.GetComponent<ParticleSystem>().loop = false;
			GetComponent<AudioSource>().Play();
		}
	}
	
	IEnumerator Nudge()
	{
		yield return new WaitForEndOfFrame();
		transform.position = transform.position + Vector3.zero;
	}
}
