/*
 * Static car entity that swaps to its wrecked model when it dies. It spawns a double-scale pooled
 * explosion with moveCars off, plus flames and smoke parented to the car and destroyed after 20
 * seconds. Awake takes the shared explosion pool before running the base Entity setup.
 */
using UnityEngine;

public class CarProp : Entity {

	public GameObject initialState;
	public GameObject destroyedState;
	public GameObject flames;
	public GameObject smoke;
	public GameObject ExplosionEffect; //Explosion Effect prefab created
	public float explosionDamage;
	public float explosionRange = 4; //ExplosionRange
	private Transform previousTarget;
	private ObjectPool explosionPool;
	// Use this for initialization
	private void Awake () {
		explosionPool = ObjectPoolList.current.explosionPool;
		base.Awake();
	}
	
	public override void Die()
	{
		// Only an entity not yet marked dead runs the swap and effects; a call after death does
		// nothing here.
		if (!dead)
		{
			base.Die();
			initialState.SetActive(false);
			destroyedState.SetActive(true);
			GameObject exp = explosionPool.GetNextObject();
			exp.transform.position = transform.position;
			exp.transform.rotation = transform.rotation;
			exp.SetActive(true);
			exp.GetComponent<ParticleSystemMultiplier>().multiplier = 2;
			ExplosionPhysicsForce exhys = exp.GetComponent<ExplosionPhysicsForce>();
			exhys.damage = explosionDamage;
			exhys.explosionRadius = explosionRange;
			exhys.moveCars = false;
			GameObject newFX = (GameObject)Instantiate(flames, transform.position, Quaternion.identity);
			newFX.transform.parent = this.transform;
			Destroy(newFX, 20);
			GameObject newFX2 = (GameObject)Instantiate(smoke, transform.position, Quaternion.identity);
			newFX2.transform.parent = this.transform;
			Destroy(newFX2, 20);
		}
	}
}
