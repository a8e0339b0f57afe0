/*
 * A damageable switch where each hit runs Activate before the normal damage handling. Activate
 * applies each configured effect on its own and skips any field left unset.
 */
using UnityEngine;

public class Switch : Entity {

    public GameObject activateObject;
    public GameObject destroyObject;
    public GameObject setKinematicObject;
    public GameObject setGravityObject;
    public GameObject increaseSpeedObject;

    public override void TakeDamage(float dmg, float time = .2f, string attackerName = "", bool bleed = true)
    {
        Activate();
        // The attacker name passed in is dropped and bleeding is always forced on, whatever the
        // caller supplied.
        base.TakeDamage(dmg, time, string.Empty, true);
    }

    public void Activate()
    {
        if (activateObject != null)
        {
            activateObject.SetActive(true);
        }
        if (destroyObject != null)
        {
            Destroy(destroyObject);
        }
        if (setKinematicObject != null)
        {
            // This flips the flag rather than setting it, so a second hit restores the earlier
            // state.
            setKinematicObject.GetComponent<Rigidbody>().isKinematic = !setKinematicObject.GetComponent<Rigidbody>().isKinematic;
            
        }
        if (setGravityObject != null)
        {
            setGravityObject.GetComponent<Rigidbody>().useGravity = !setGravityObject.GetComponent<Rigidbody>().useGravity;
        }
        if (increaseSpeedObject != null)
        {
            // Unlike the flag toggles, every hit makes this call again with the same 150.
            MerryGoRoundController mgr = increaseSpeedObject.GetComponent<MerryGoRoundController>();
            mgr.ChangeSpeed(150);
        }

    }
}
