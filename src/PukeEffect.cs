/*
 * Damage zone: a collider tagged Player inside the trigger takes damageOverTime, and after each
 * hit a 1 s cooldown must pass before the next. OnEnable starts a 1.5 s first cooldown, and each
 * finished cooldown adds one to passedDamageTime, which must exceed damageTime.
 */
using UnityEngine;
using System.Collections;

public class PukeEffect : MonoBehaviour 
{
	public float damageOverTime;
	public float damageTime;

	private bool giveDamage;
	private float passedDamageTime;

	void OnEnable()
	{
		StartCoroutine(DamageCooldown(1.5f));
		passedDamageTime = 0f;
		giveDamage = false;
	}
	
	void OnTriggerStay(Collider col)
	{
		if(giveDamage && damageTime < passedDamageTime && col.transform.tag == "Player")
		{
			col.GetComponent<Player>().TakeDamage(damageOverTime, 0f, "fatzo", false);
			giveDamage = false;

			// Only a dealt hit starts another cooldown, so after the first 1.5 s passedDamageTime
			// is 1 and rises only with hits; damage starts only when damageTime is below 1.
			StartCoroutine(DamageCooldown(1f));
		}
	}

	IEnumerator DamageCooldown(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		giveDamage = true;
		passedDamageTime++;
	}

	void OnDisable()
	{
		// Stopping pending cooldowns lets the next OnEnable start from a clean count.
		StopAllCoroutines();
	}
}
