/*
 * Spins the blades every frame and hides the right support once damage leaves health below 150.
 */
using UnityEngine;

public class Helicopter_ApacheController : Entity
{
	public GameObject blades;
	public GameObject rightSupport;
	public GameObject leftSupport;
	public int bladeSpinSpeed;


	void Update ()
	{
		blades.transform.Rotate(0, Time.deltaTime * bladeSpinSpeed, 0);
	}
	 
	public override void TakeDamage(float dmg, float time = 0.2f, string attackerName = "", bool bleed = true)
	{
		// Ignores the caller's attacker name and bleed flag.
		base.TakeDamage(dmg, time, string.Empty, true);
		if (health < 150)
		{
			rightSupport.SetActive(false);
		}
	}
}
