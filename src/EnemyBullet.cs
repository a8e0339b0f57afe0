/*
 * Moves a pooled enemy projectile with its Rigidbody and damages the first Entity found on or
 * above what it hits. FireMe resets per-shot state, activates the object, aims at the target with
 * random spread and adds a forward impulse. Besides OnCollisionEnter, FixedUpdate raycasts across
 * each step longer than the collider's smallest half-extent, so long steps still register hits.
 * HitEntity counts down penetration and ends the bullet with an explosion, and Update deactivates
 * it after disableAfter seconds.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float damage;
    public float penetrationSoft;
    private Transform previousTarget;
    public LayerMask layerMask;
    public float skinWidth = 0.1f;
    private float minimumExtent;
    private float partialExtent;
    private float sqrMinimumExtent;
    private Vector3 previousPosition;
    public Rigidbody myRigidbody;
    private Vector3 movementThisStep;
    private float movementSqrMagnitude;
    private RaycastHit hitInfo;
    private float movementMagnitude;
    private float timer;
    public float disableAfter = .5f;
    private Transform _ownTransform;
    public GameObject[] players;
    public GameObject explosion;

    void Start ()
    {
        
    }

    void Awake ()
    {
        players = GameObject.FindGameObjectsWithTag ("Player");
        myRigidbody = GetComponent <Rigidbody> ();
        previousPosition = myRigidbody.position;
        // Smallest half-size of the collider bounds; partialExtent keeps a skin, e.g. 0.2 with
        // skinWidth 0.1 gives 0.18, and the square spares a square root per step.
        minimumExtent = Mathf.Min (Mathf.Min (GetComponent <Collider> ().bounds.extents.x, GetComponent <Collider> ().bounds.extents.y), GetComponent <Collider> ().bounds.extents.z);
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
    }

    void OnEnable ()
    {
        previousPosition = myRigidbody.position;
        timer = 0;
        movementMagnitude = 0f;
        movementSqrMagnitude = 0f;
        // Lifetime deadline checked in Update; this replaces the reset to 0 above.
        timer = Time.time + disableAfter;
    }

    void OnDisable ()
    {
        previousPosition = Vector3.zero;
    }

    void FixedUpdate ()
    {
        movementThisStep = myRigidbody.position - previousPosition;
        movementSqrMagnitude = movementThisStep.sqrMagnitude;
        // Shorter steps are left to ordinary collision callbacks.
        if (movementSqrMagnitude > sqrMinimumExtent) {
            movementMagnitude = Mathf.Sqrt (movementSqrMagnitude);
            if (Physics.Raycast (previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value)) {
                HitEntity (hitInfo.collider.transform);
            }
        }
        previousPosition = myRigidbody.position;
    }

    void Update ()
    {
        if (timer < Time.time) {
            gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter (Collision hitCollision)
    {
        var hitTransform = hitCollision.transform;
        // A fresh RaycastHit has a zero point, which HitEntity swaps for the bullet's position.
        hitInfo = new RaycastHit ();
        HitEntity (hitTransform);
    }

    void HitEntity (Transform hitTransform)
    {
        // Ignores the shooter and its children.
        if (hitTransform == _ownTransform || hitTransform.IsChildOf(_ownTransform)) {
            return;
        }
        if (hitInfo.point == Vector3.zero) {
            hitInfo.point = transform.position;
        }
        var hp = hitTransform.GetComponent <Entity>();
        // Climbs parents until an Entity is found, so a limb collider damages the body that owns
        // it.
        while (hp == null && hitTransform.parent) {
            hitTransform = hitTransform.parent;
            hp = hitTransform.GetComponent <Entity>();
        }
        // A new target takes damage without blood; a repeat hit on the same target backs the
        // bullet up to partialExtent short of the hit point along its motion and ends it.
        if (hitTransform != previousTarget) {
            if (hp && !hp.dead) {
                hp.TakeDamage (damage, 0.0f, "drone", false);
            }

        } else {
            if (movementMagnitude > 0.0f) {
                myRigidbody.position = hitInfo.point - (movementThisStep / movementMagnitude) * partialExtent;
                gameObject.SetActive (false);
                Instantiate (explosion, transform.position, transform.rotation);
                return;
            }
        }
        // Example: with ps 2 the first target leaves 1 and the bullet flies on; a second target
        // drops it to 0 and ends it.
        penetrationSoft--;

        if (penetrationSoft < 1) {
            gameObject.SetActive (false);
            Instantiate (explosion, transform.position, transform.rotation);
            return;
        }
        previousTarget = hitTransform;
        // A last step under √3 ≈ 1.73 units also ends the bullet.
        if (movementSqrMagnitude < 3.0f) {
            gameObject.SetActive (false);
            Instantiate (explosion, transform.position, transform.rotation);
        }
    }

    public void FireMe (float dmg, float ps, float spread, Vector3 targetPos, Transform ownTransform)
    {
        damage = dmg;
        penetrationSoft = ps;

        previousPosition = transform.position;
        movementThisStep = transform.position;
        myRigidbody.velocity = Vector3.zero;
        movementMagnitude = 0f;
        movementSqrMagnitude = 0f;
        hitInfo = new RaycastHit ();
        previousTarget = null;
        _ownTransform = ownTransform;

        // Activating before aiming runs OnEnable, which restarts the lifetime deadline.
        gameObject.SetActive (true);
        var desiredRotation = targetPos - transform.position;
        var look = Quaternion.LookRotation(desiredRotation);
        transform.rotation = look;
        // Spread is in degrees, rolled separately for pitch and yaw within [-spread, spread].
        transform.Rotate (Random.Range (-spread, spread), Random.Range (-spread, spread), 0f);
        myRigidbody.AddForce (transform.forward * 15f, ForceMode.Impulse);
    }
}
