/*
 * When a player enters the trigger, one list of objects is deactivated and another activated, and
 * any collider on each activated object is enabled.
 */
using UnityEngine;

public class CheckpointWall_Enable : MonoBehaviour {

    public Transform[] disableTheseObjects;
    public Transform[] enableTheseObjects;

    void OnTriggerEnter (Collider col) {
        if (col.tag == "Player") {
            GetComponent<Collider>().enabled = true;
            foreach (Transform obj in disableTheseObjects) {
                obj.gameObject.SetActive(false);
            }

            foreach (Transform obj in enableTheseObjects) {
                obj.gameObject.SetActive(true);
                if (obj.GetComponent<Collider>()) {
                    obj.GetComponent<Collider>().enabled = true;
                }
            }
        }
    }
}
