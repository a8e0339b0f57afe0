using UnityEngine;

/// <summary>
/// The cyclone power-up's effect: it throws the enemies its collider meets back from the player it
/// spins round (a charging enemy does not treat it as a target) and goes away when the player's
/// cyclone ends.
/// </summary>
public class Cyclone : MonoBehaviour
{
    Player owner;

    void Start()
    {
        owner = GetComponentInParent<Player>();
    }

    void Update()
    {
        if (!owner || !owner.cyclone)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Enemy enemy = other.GetComponent<Enemy>();
        if (enemy && !enemy.dead && owner)
        {
            enemy.StartCoroutine("Knockback", other.transform.position - owner.transform.position);
        }
    }
}
