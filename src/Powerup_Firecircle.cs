using UnityEngine;

public class Powerup_Firecircle : MonoBehaviour 
{
	public GameObject flames;
	
	//Apply damage to enemies inside its physics circle
	void OnTriggerEnter(Collider col)
	{
		Enemy enemy = col.GetComponent<Enemy>();
		// Every enemy entering the circle takes 25 damage and is slowed, even when it is already
		// burning.
		if(enemy)
		{
			enemy.TakeDamage(25f, 1f, name, true);
            StartCoroutine(enemy.Slow());

            //Attach burning if it doesnt have it already
            if (!enemy.GetComponentInChildren<Firedamage>())
            {
                GameObject f = Instantiate(flames, enemy.transform.position, enemy.transform.rotation) as GameObject;
                f.transform.parent = enemy.transform;
                Firedamage fd = f.GetComponent<Firedamage>();
                fd.burning = true;
                fd.immortal = false;
                fd.remainingBurnTime = 7f;
            }
		}
	}
}
