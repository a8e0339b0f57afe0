/*
 * Turns a destroyed streetlight into a lingering hazard: on death it stops its smoke, spawns an
 * electric field parented to the zap point, runs the base death logic and starts a looping sound.
 */
using UnityEngine;

public class Streetlight : Entity {

    public GameObject electricField;

    public float damage;

    public Transform zapSpot;
    
    public override void Die() {
        // Switching off kinematic hands the body to physics, so the dead pole can fall.
        GetComponent<Rigidbody>().isKinematic = false;
        ParticleSystem smoke = gameObject.GetComponentInChildren<ParticleSystem>();

        if (smoke) {
            smoke.Stop();
        }

        GameObject electricInstance = Instantiate(electricField, zapSpot.position, Quaternion.identity) as GameObject;
        electricInstance.transform.parent = zapSpot.transform;
        
        base.Die();
        GetComponent<AudioSource>().enabled = true;
        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().loop = true;

        // Disabling the obstacle stops it blocking navigation agents.
        GetComponent<NavMeshObstacle>().enabled = false;
    }    
    
}
