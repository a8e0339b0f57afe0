/*
 * Swaps an enemy for a pooled gib object. ExplosionGibs places the next pooled gib at the enemy's
 * pose and resets it with the enemy's offset. After one physics step it can match each gib piece
 * to the same-named transform of the enemy and give it the enemy's Rigidbody velocity, then it
 * deactivates the enemy. Start must run first, since it fetches the Enemy and the pool.
 */
using System.Collections;
using UnityEngine;

public class DeathGibs : MonoBehaviour {

	public GameObject giblets;
	private Enemy enemy;
	public bool copyPositionFromModel = false;

	private ObjectPool gibsPool;

	private Rigidbody gibletRb;
	private Rigidbody originalRb;

	void Awake(){
	}

	void Start(){
		enemy = GetComponent<Enemy>();
		gibsPool = ObjectPoolList.current.gibsPool;
	}

	public IEnumerator ExplosionGibs(){
		GameObject g = gibsPool.GetNextObject();
		g.transform.position = transform.position;
		g.transform.rotation = transform.rotation;
		
		g.SetActive(true);
		g.GetComponent<GibletResetter>().ResetGibs(enemy.offset);
		
		yield return new WaitForFixedUpdate();
		if(copyPositionFromModel){
			CopyTransformsRecurse(transform, g.transform);
		}

		gameObject.SetActive(false);
	}


	private void CopyTransformsRecurse(Transform src, Transform dst)
	{
		
		gibletRb = null;
		gibletRb = dst.GetComponent<Rigidbody>();
		
		if(gibletRb != null){
			
			originalRb = GetComponent<Rigidbody>();
			
			if(originalRb != null){
				
				gibletRb.velocity = originalRb.velocity;
				gibletRb.angularVelocity = originalRb.angularVelocity;
				gibletRb.useGravity = true;
			}
		}
		
		
		dst.position = src.position;
		dst.rotation = src.rotation;
		for (int i = 0; i < dst.childCount; ++i)
		{
			// The match is searched from this object's root, not from src, so the first same-named
			// transform found depth-first wins.
			var newSrc = FindChild(dst.GetChild(i).name, transform);
			if (newSrc) CopyTransformsRecurse(newSrc, dst.GetChild(i));
		}
	}
	
	private Transform FindChild(string name, Transform t)
	{
		if (t.name == name) return t;
		
		foreach (Transform child in t)
		{

				Transform found = FindChild (name, child);

				if (found != null)
					return found;

		}
		return null;
	}

}
