/*
 * A trigger that deactivates any Entity entering it and drops enemies from the mobile spawner's
 * enemy list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DespawnZone : MonoBehaviour {

	private MobileSpawner ms;

	// Use this for initialization
	void Start () {
		ms = MobileSpawner.current;
	}

    void OnTriggerEnter(Collider other){
		
		Entity entity = other.GetComponent<Entity>();
		
		if(entity){
			other.gameObject.SetActive(false);
		}

		Enemy e = other.GetComponent<Enemy>();
		if(e){
			// Removing an object that is not in the list changes nothing.
			ms.enemyList.Remove(other.gameObject);
		}

    }
}
