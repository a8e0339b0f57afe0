/*
 * Heals a Player-tagged collider by 0.2 each physics step it stays inside.
 */
using UnityEngine;

public class PowerUp_AreaHealing : MonoBehaviour
{

    void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            col.gameObject.GetComponent<Player>().HealDamage(0.2f);
        }
    }

}
