/*
 * Heals a Player who enters this trigger below 100 health, plays the optional clip there, and
 * removes the pack.
 */
using UnityEngine;

public class Healthpack : MonoBehaviour {
	
	public int healAmount;
	public AudioClip ac;
	
	void OnTriggerEnter(Collider trigger) {

		Player p = trigger.gameObject.GetComponent<Player>();
		
		if (p && p.health < 100) {
			p.HealDamage(healAmount);
			if (ac) {
				AudioSource.PlayClipAtPoint(ac, transform.position);
			}
			Destroy(gameObject);
		}
	}

}
