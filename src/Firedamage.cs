/*
 * Deals periodic fire damage to the Entity found on this object or a parent, and spreads new fires
 * to enemies that touch its trigger. Mortal fires count down, stop their particles at 1 s left and
 * remove this component at -1 s; immortal fires burn forever. The trigger stays off for the first
 * second.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

public class Firedamage : MonoBehaviour {
	private float nextFireTime;
	public int fireDam = 10;
	public float fireFreq = 0.1f;
	public bool immortal = true;
	public float remainingBurnTime = 5;
	
	public bool burning;
	public GameObject flames;
	
	private Entity e;
	
	private ParticleSystem[] particleSystems;

	void Start ()
	{
		e = GetComponentInParent<Entity>();
		particleSystems = GetComponentsInChildren<ParticleSystem>();
		GetComponent<Collider>().enabled = false;
		StartCoroutine(BurnSpread());
	}

	[SuppressMessage("ReSharper", "ForCanBeConvertedToForeach")]
	void Update ()
	{
		if(!burning){
			return;
		}
		
		if (Time.time > nextFireTime) {
			// At most one tick per frame: after the damage, nextFireTime moves fireFreq past now,
			// which ends the loop.
			while(nextFireTime < Time.time){
				nextFireTime = Time.time - Time.deltaTime;

				if(e) e.TakeDamage(fireDam, 0, name, false);

				nextFireTime = Time.time + fireFreq;
			}
		}

		if (!immortal){
			remainingBurnTime -= Time.deltaTime;
		}

		if(remainingBurnTime <= 1 && !immortal){
			for (int i = 0; i < particleSystems.Length; i++){
				particleSystems[i].Stop();
			}
		}
		
		if(remainingBurnTime <= -1 && !immortal){
			// Removes only this component. For example, remainingBurnTime 5 stops the particles
			// after 4 s and the damage after 6 s.
			Destroy(this);
		}
	}

	void OnDisable(){
		Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider collision){
		Transform t = collision.transform;
		Entity en = t.GetComponent<Entity>();
		Enemy enem = t.GetComponent<Enemy>();
		
		while (en == null && t.parent) {
			t = t.parent;

			en = t.GetComponent<Entity>();
			enem = t.GetComponent<Enemy>();
		}

		// Skips enemies already burning or not flammable. The copy burns one second longer than
		// this fire has left and darkens each coloured material by 0.1 per channel.
		if (enem && !enem.GetComponentInChildren<Firedamage>() && enem.catchesFire){
			GameObject fire =  Instantiate(flames, enem.transform.position, enem.transform.rotation) as GameObject;
			fire.transform.parent = enem.transform;
			Firedamage fd = fire.GetComponent<Firedamage>();
			fd.burning = true;
			fd.immortal = false;
			fd.remainingBurnTime = remainingBurnTime + 1f;
			Renderer[] renderers = enem.GetComponentsInChildren<Renderer>();
			foreach (var rend in renderers) {
				if (rend.material.HasProperty("_Color"))
				{
					rend.material.color -= new Color(0.1f,0.1f,0.1f,0);
				}
			}
		}
	}
	
	IEnumerator BurnSpread()
	{
		yield return new WaitForSeconds(1);
		GetComponent<Collider>().enabled = true;
	}
}
