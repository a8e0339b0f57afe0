/*
 * Destructible car entity that explodes when it dies: it throws its rigidbody upward and spawns a
 * double-scale pooled explosion with its own damage and radius and with moveCars switched off.
 * OnEnable readies a reused car, alive, healed, falling and optionally recoloured. Update
 * deactivates it once y or z drops below -50.
 */
using UnityEngine;

public class CarExploder : Entity {

	public bool randomColor;
	public int randomColorNum;
	private Rigidbody mainbodyRigidbody;
	public float explosionRange = 4; //ExplosionRange
	//Upwards force of the explosion
	public float upwardsExplosionForce = 3;
	public ObjectPool explosionPool;
	public GameObject ExplosionEffect; //Explosion Effect prefab created
	public float explosionDamage;

	// Use this for initialization
	public void Awake () {
		// A pool set in the inspector is kept; otherwise the shared explosion pool is used.
		if (!explosionPool)
		{
			explosionPool = ObjectPoolList.current.explosionPool;
		}
		mainbodyRigidbody = GetComponentInChildren<Rigidbody>(); //Get the rigidbody attached to this object
		renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer component in renderers)
		{
			if (component.material.HasProperty("_OutlineColor"))
			{
				// The loop overwrites origOutlineColor, so the last renderer with an outline
				// colour sets it.
				origOutlineColor = component.material.GetColor("_OutlineColor");
			}
		}
	}

	public void OnEnable() {
		dead = false;
		// A 9999 heal brings a reused car back to full health.
		HealDamage(9999);
		mainbodyRigidbody.isKinematic = false;
		mainbodyRigidbody.velocity = Vector3.down;
		if (randomColor) {
			// Each colour channel is drawn from 0.2 to 0.9, avoiding pure black and white.
			GetComponentInChildren<Renderer>().materials[randomColorNum].color = new Color(Random.Range(0.2f, 0.9f), Random.Range(0.2f, 0.9f), Random.Range(0.2f, 0.9f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.y < -50 || transform.position.z < -50)
		{
			gameObject.SetActive(false);
		}
	}

	public override void TakeDamage(float dmg, float time = .2f, string attackerName = "", bool bleed = true)
	{
		// Only damage and time reach the base; the attacker name and bleed arguments are dropped.
		base.TakeDamage(dmg, time);
	}
	
	public override void Die()
	{
		base.Die();
		mainbodyRigidbody.velocity = Vector3.up * upwardsExplosionForce;
		GameObject exp = explosionPool.GetNextObject();
		exp.transform.position = transform.position;
		exp.transform.rotation = transform.rotation;
		exp.SetActive(true);
		exp.GetComponent<ParticleSystemMultiplier>().multiplier = 2;
		ExplosionPhysicsForce exhys = exp.GetComponent<ExplosionPhysicsForce>();
		exhys.damage = explosionDamage;
		exhys.explosionRadius = explosionRange;
		exhys.moveCars = false;
	}
}
