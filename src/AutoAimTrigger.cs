/*
 * Tracks the root objects of enemy-tagged colliders inside this trigger and aims this object and
 * three spawn points at the closest one. The pick is redone on every enter and exit, and every
 * half second through InvokeRepeating.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoAimTrigger : MonoBehaviour {

    [SerializeField]
    public Transform target;
    public GameObject Spawn1, Spawn2, Spawn3;
    GameObject closestEnemy;
    List<GameObject> enemies = new List<GameObject>();

    // Use this for initialization
    void Start () {
        InvokeRepeating("ListChanged",0,0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider coll) {		
		if (coll.gameObject.tag == "Enemy")
		{	
			Debug.Log(coll.transform.root.name);
			// Several colliders under one root each fire an enter, and this check keeps one entry
			// per root.
			if(!enemies.Contains(coll.transform.root.gameObject)) {
				enemies.Add(coll.transform.root.gameObject);
				ListChanged();
				Debug.Log("Added: " + coll.transform.root.gameObject);
			}
		}
	}
	void OnTriggerExit(Collider coll) {
		if(coll.gameObject.tag == "Enemy" && (enemies.Contains(coll.transform.root.gameObject)))
		{
			enemies.Remove(coll.transform.root.gameObject);
			ListChanged();
			// With the list now empty, ListChanged above keeps the old pick, so it is cleared here
			// to stop aiming at an enemy that left.
			if(closestEnemy == coll.transform.root.gameObject)
			{
				closestEnemy = null;
			}
			Debug.Log("Removed: " + coll.transform.root.gameObject);
		}
	}
	
	void ListChanged() {
		float distance = Mathf.Infinity;
        for (int i=0;i<enemies.Count;i++)
        {
			// Distances are taken from the parent's position and squared, since only their order
			// matters.
			Vector3 diff = (enemies [i].transform.position - transform.parent.position);
			float curDistance = diff.sqrMagnitude;
			if (curDistance < distance)
			{
				distance = curDistance;
				closestEnemy = enemies[i];
			}
		}
		if (closestEnemy != null ) {
			// Only the enemy's z is kept: an enemy at (4, 1, 9) gives the aim point (0, 0, 9).
			Vector3 newV3 = new Vector3(0,0,closestEnemy.transform.position.z);
			transform.LookAt(newV3);
			Debug.Log("Closest enemy: " + closestEnemy.name);
			Spawn1.transform.LookAt(newV3);
			Spawn2.transform.LookAt(newV3);
			Spawn3.transform.LookAt(newV3);
		}
    }
}
