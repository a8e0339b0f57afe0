using UnityEngine;

/// <summary>
/// A ride's contact hazard; CarnivalSpawnerShit enables it and ramps damage.
/// </summary>
public class collisionDamage : MonoBehaviour
{
    public float damage;
}
