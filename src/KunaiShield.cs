using UnityEngine;

/// <summary>
/// The kunai shield power-up's effect: it follows the player it belongs to, damages the enemies it
/// touches (their score goes to that player) and goes away when the player's kunai shield ends.
/// </summary>
public class KunaiShield : MonoBehaviour
{
    [HideInInspector]
    public GameObject player;
    public float damage = 50f;

    Player owner;

    void Start()
    {
        owner = player.GetComponent<Player>();
    }

    void Update()
    {
        if (!owner || !owner.kunaishield)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = player.transform.position;
    }

    void OnTriggerEnter(Collider other)
    {
        Enemy enemy = other.GetComponent<Enemy>();
        if (enemy && !enemy.dead && owner)
        {
            enemy.TakeDamage(damage, 0.5f, string.Empty, true);
            if (enemy.dead)
            {
                enemy.updateScore(owner.Player1);
            }
        }
    }
}
