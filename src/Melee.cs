/*
 * Close-range punch. Punch, run as a coroutine, finds every rigidbody collider within 1.5 units of
 * the hand, resolves each one to its owning Entity, damages each owner once, triggers any doors,
 * switches and vehicles it hits, and pushes the collider; CanMelee gates it on a cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Melee : MonoBehaviour 
{ 
	public float damage;
	public float range;
	public float secondsBetweenMelee = 1;
	public AudioClip[] punchHitSound;
	public Transform handPos;
	private float nextPossibleMeleeTime = 0;
	public IEnumerator Punch()
	{
		if(CanMelee())
		{
			StopCoroutine(Punch());
			Collider[] hits = Physics.OverlapSphere(handPos.position, 1.5f);
			List<Transform> previousTargets = new List<Transform>();
			foreach(Collider hit in hits)
			{	
				bool prevTarget = false;

				if(hit.GetComponent<Rigidbody>())
				{	
					Transform checkThis = hit.transform;

					Entity e = checkThis.GetComponent<Entity>();

					Quaternion impactRotation = Quaternion.identity;
					Vector3 dir = checkThis.position - transform.position;
					impactRotation = Quaternion.LookRotation(dir);
					Vector3 hitPos = checkThis.position;

					// Walks up to the Entity owner; if there is none, checkThis ends at the
					// topmost parent, which is still used to skip duplicates.
					while(e == null && checkThis.parent) 
					{
						checkThis = checkThis.parent;
						e =  checkThis.GetComponent<Entity>();					
					}
					Entity en = checkThis.GetComponent<Enemy>();

					foreach(Transform t in previousTargets)
					{
						if(checkThis == t)
						{
							prevTarget = true;
						}
					}

					// Later colliders of an owner that was already hit get neither damage nor a
					// push.
					if(prevTarget == false)
					{
						previousTargets.Add(checkThis);

						if(e)
						{
							if(en)
							{ 
								if (!e.immortal)
								{
									e.TakeDamageFromDirection(damage,impactRotation,hitPos, 0.5f);
								}
							}
							else
							{
								e.TakeDamage(damage,0.5f, string.Empty, true);
							}

							if (checkThis.GetComponent<Enemy>())
							{
								e.StartCoroutine("Knockback", dir);
							}

							if (checkThis.GetComponent<Door>())
							{
								checkThis.GetComponent<Door>().Open();
							}

							if (checkThis.GetComponent<Switch>())
							{
								checkThis.GetComponent<Switch>().Activate();
							}

							if (checkThis.GetComponent<Vehiclemove>())
							{
								checkThis.GetComponent<Vehiclemove>().Activate();
							}
						}

						// Waits one physics step before each push, so a punch hitting three owners
						// spans three fixed updates. dir is not normalised: a target 2 units away
						// gets an impulse of 11.
						yield return new WaitForFixedUpdate();
						Vector3 point = hit.ClosestPointOnBounds(transform.position);					
						hit.GetComponent<Rigidbody>().AddForceAtPosition(dir * 5.5f, point, ForceMode.Impulse);
					}
				}
				// The cooldown restarts for every collider examined, so it counts from the last
				// one.
				nextPossibleMeleeTime = Time.time + secondsBetweenMelee;
			}
		}
	}

	public bool CanMelee()
	{
		bool canMelee = true;
		if(Time.time < nextPossibleMeleeTime)
		{
			canMelee = false;
		}
		// nextPossibleMeleeTime starts at 0, so the first punch is always allowed.
		return canMelee;
	}
}
