/*
 * A destructible barrel that explodes on any hit. Type 0 places a pooled explosion effect at the
 * barrel with doubled particles and passes its damage on. Type 1 spawns flames instead. Every
 * explosion plays the break sound if one is set and then destroys the barrel.
 */
using UnityEngine;

public class BarrelExplode : Entity
{
    public AudioClip ExplosionSound;
    public GameObject ExplosionEffect;
    public float damage;
    public int explosionType;
    private float explodeTimeoutMax;
    private bool explosionInProgress;
    Transform previousTarget;
    public GameObject flames;
    public AudioClip barrelDestroyed;
    ObjectPool explosionPool;
    private AudioSource audioSourceBarrell;

    // Use this for initialization
    void Start()
    {
        explosionPool = ObjectPoolList.current.explosionPool;
        audioSourceBarrell = this.GetComponent<AudioSource>();
    }

    public void Explode()
    {
        if (explosionType == 0)
        {
            // A second call while a type 0 explosion is in progress returns before the Destroy
            // below, so only one pooled effect is placed.
            if (explosionInProgress)
            {
                return;
            }
            else if (!explosionInProgress)
            {
                explosionInProgress = true;
                GameObject explosionEffect = explosionPool.GetNextObject();
                explosionEffect.transform.position = transform.position;
                explosionEffect.transform.rotation = transform.rotation;
                explosionEffect.SetActive(true);
                explosionEffect.GetComponent<ParticleSystemMultiplier>().multiplier = 2f;

                ExplosionPhysicsForce explodeScriptC = explosionEffect.GetComponent<ExplosionPhysicsForce>();
                // The barrel's damage is handed to the effect's ExplosionPhysicsForce.
                explodeScriptC.damage = damage;
            }
        }
        if(explosionType == 1)
        {
            // Flames keep the prefab's own rotation, not the barrel's. Any type other than 0 or 1
            // only plays the sound and is destroyed.
            Instantiate(flames, transform.position, flames.transform.rotation);
        }
        if(barrelDestroyed != null)
        {
            // Played at the spot, not on this object's AudioSource, which is destroyed right after.
            AudioSource.PlayClipAtPoint(barrelDestroyed, transform.position);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Any hit sets the barrel off; the damage, time and attacker values are ignored.
    /// </summary>
    public override void TakeDamage(float dmg, float time = 0.2f, string attackerName = "", bool bleed = true)
    {
        Explode();
    }
}
