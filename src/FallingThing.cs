/*
 * Entity whose death hands its rigidbody to physics and stops obstructing the NavMesh.
 */
using UnityEngine;

public class FallingThing : Entity
{
    public override void Die ()
    {
        GetComponent <Rigidbody>().isKinematic = false;
        base.Die ();
        NavMeshObstacle obst = GetComponent <NavMeshObstacle>();
        if (obst) {
            obst.enabled = false;
        }
    }
}
