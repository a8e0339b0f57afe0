/*
 * Launches a log forward when enabled and, on its first contact with a living mortal Entity,
 * damages it once. Players take the set damage and enemies ten times as much. Awake records the
 * starting damage and Rigidbody constraints, and OnDisable restores them. A five-second coroutine
 * disables the object, so each enable starts from the same state.
 */
using UnityEngine;
using System.Collections;

public class FatZoLogController : MonoBehaviour
{
    public float speed;
    public float damage;
    private ParticleSystem[] logParticles;

    private Rigidbody rb;
    private float originalDamage;
    private RigidbodyConstraints originalRbConstraints;

    private void Awake()
    {
        logParticles = GetComponentsInChildren<ParticleSystem>();
        rb = GetComponent<Rigidbody>();
        // Restored in OnDisable after HitEntity zeroes damage.
        originalDamage = damage;
        originalRbConstraints = rb.constraints;
    }

    private void OnEnable()
    {
        rb.velocity = transform.forward * speed;
        foreach (ParticleSystem p in logParticles)
        {
            p.enableEmission = true;
        }
        StartCoroutine(LogDisable(5));
    }

    private void OnDisable()
    {
        damage = originalDamage;
        rb.constraints = originalRbConstraints;
        StopAllCoroutines();
    }

    private void OnCollisionEnter(Collision hitCollision)
    {
        rb.constraints = RigidbodyConstraints.None;
        foreach (ParticleSystem p in logParticles)
        {
            p.enableEmission = false;
        }
        // Runs on every contact, whether or not an Entity is found below.
        rb.AddForce(transform.up * 10, ForceMode.VelocityChange);
        
        Transform hitTransform = hitCollision.collider.transform;
        HitEntity(hitTransform);
    }
        
    private void HitEntity(Transform hitTransform)
    {
        Entity hitEntity = hitTransform.GetComponent<Entity>();

        // Climbs the parents until one holds an Entity; if the root has none, hitEntity stays
        // null.
        while (hitEntity == null && hitTransform.parent)
        {
            hitTransform = hitTransform.parent;

            hitEntity = hitTransform.GetComponent<Entity>();
        }

        if (hitEntity && !hitEntity.dead)
        {
            if (!hitEntity.immortal)
            {
                if (hitEntity.tag == "Player")
                {
                    hitEntity.TakeDamage(damage, 0.20f, "fatzo", false);
                
                }
                else if (hitEntity.tag == "Enemy")
                {
                    hitEntity.TakeDamage(damage * 10, 0.20f, string.Empty, true);
                }
            }

            // Zeroed even for immortal entities, so later bounces in this activation deal nothing.
            // For example, damage 15 hits a player for 15 or an enemy for 150, then 0.
            damage = 0;
        }
    }

    IEnumerator LogDisable(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        gameObject.SetActive(false);
    }
}
