/*
 * Entity that drops the attacker name and always bleeds when hit. On death it turns its child
 * rigidbodies dynamic, launches them upward, detaches them so they outlive this object, and deals
 * 100 damage to exploderObject before destroying itself.
 */
using UnityEngine;

public class PylonExploder : Entity 
{
	public GameObject ExplosionEffect;
	public float explosionDamage;
	public float explosionRange = 4f;
	public ObjectExplodeEnable exploderObject;

	public override void TakeDamage(float dmg, float time = 0.2f, string attackerName = "", bool bleed = true)
	{
		base.TakeDamage(dmg, time, string.Empty, true);
	}

	public override void Die ()
	{
		Debug.Log("Pylon death!");
		base.Die ();
		foreach (Rigidbody rb in gameObject.GetComponentsInChildren<Rigidbody>())
		{
			rb.isKinematic = false;
			// Int Random.Range excludes the upper bound, so each piece leaves at speed 1–4.
			rb.velocity = transform.up * Random.Range(1,5);
		}
		transform.DetachChildren();
		exploderObject.TakeDamage(100, .2f, string.Empty, true);
		Destroy(gameObject);
	}

}
