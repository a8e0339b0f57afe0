using UnityEngine;

/// <summary>
/// A ride's contact hazard; CarnivalSpawnerShit enables it and ramps damage. While enabled, a
/// player it touches takes that damage.
/// </summary>
public class collisionDamage : MonoBehaviour
{
    public float damage;

    void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (enabled && player && damage > 0)
        {
            player.TakeDamage(damage, 0.2f, name, true);
        }
    }
}
