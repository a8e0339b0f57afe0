/*
 * Drives a charging enemy on top of the shared AI behaviour. Each frame it picks the nearest
 * player, or the nearest enemy when betraying, and either follows and attacks normally or, when in
 * range with a clear nav mesh line, winds up, turns toward the target and dashes straight ahead at
 * charging speed. A dash ends on stalling, on meeting something on chargeMask, or on striking a
 * player, and is followed by a short stun and stop effects. Anything touched during a dash is
 * damaged at most once per charge, and a cooldown spaces charges apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargerAI : AI {

    int activateHash;
    GameObject closestGO;

    public AudioClip[] chargeRoar;

    public float chargeCooldown = 10.0f;
    bool chargeCooling;
    public float chargeDamage = 20.0f;

    [Header("Type 1 Specific")]
    public float chargingSpeed = 10.0f;
    RaycastHit hit;
    public LayerMask chargeMask;

    [Header("Type 2 Specific")]
    public GameObject stopEffect;
    public AudioClip[] chargeStop;
    public ParticleSystem runSmoke;
    public float stunnedTime = 1.5f;

    bool isCharging;
    Collider chargeCol;
    Vector3 targetPoint;

    NavMeshHit nHit;

    /// <summary>
    /// Root transforms already struck in the current charge; the list is cleared when a charge
    /// begins, so each target is hit at most once per charge.
    /// </summary>
    List<Transform> previousTargets = new List<Transform>();

    /// <summary>
    /// Position recorded by ChargeState; Update compares against it to tell a stalled charge from
    /// one that has not got moving yet.
    /// </summary>
    Vector3 oldPos;

    WaitForSeconds shortWait = new WaitForSeconds(1.2f);

    Vector3 impactForce;

    void Start () {
        activateHash = Animator.StringToHash("Activate");

        // Increase damage if playing in campaign
        if (Settings.singleplayerMode) {
            chargeDamage = 30.0f;
        }
    }

    protected override void OnEnable () {
        base.OnEnable();
        // Cleared on every enable so a pooled enemy does not remember hits or a cooldown from a
        // previous life.
        previousTargets = new List<Transform>();
        chargeCooling = false;
    }
	
	void Update () {
        UpdateAnimState();
        FindPlayer();
        DetectPlayer();

        if (navMeshAgent.isActiveAndEnabled) {
            // Start Charging
            if (!chargeCooling && !isBusy && !isCharging && isAggroed && dist > 5 && dist < 30 && !navMeshAgent.Raycast(closestPlayer.position, out nHit)) {
                StartCoroutine(Charge());
            }

            if (!isBusy && !isCharging && isAggroed) {
                // Normal following happens only at touching range, during the cooldown, or at 30
                // units and beyond.
                if ((dist <= 1) || chargeCooling || dist >= 30) {
                    CalculatePath();
                    FollowAndAttack();
                }
            }
            
            // if bumps into a wall or agent's stop to another rail
            if (isCharging) {
                // A charge ends when the agent has covered more than 2 units since it began yet
                // dropped below 0.5 speed, or when something on chargeMask lies within 2 units
                // ahead.
                if ((navMeshAgent.velocity.magnitude < 0.5f && Vector3.Distance(myTransform.position, oldPos) > 2f)
                    || Physics.Raycast(transform.position, transform.forward, out hit, 2f, chargeMask)) {
                    ChargeState(false);
                    StartCoroutine(Stunned());
        
                    ChargeStopEffects();
                }
            }
            

            if (isCharging) {
                ChargeMove();
            }
        }

        // Stop all coroutines on die
        if (enemy.dead) {
            StopAllCoroutines();
            ChargeState(false);
        }

        // Reset isBusy if there is no path any more
        if (!navMeshAgent.hasPath) {
            isBusy = false;
        }

        // Beyond 100 units the charger deactivates itself; dist keeps its last value when
        // FindPlayer finds no target.
        if (dist > 100) {
            gameObject.SetActive(false);
        }
    }

    IEnumerator Charge () {
        // The cooldown starts counting only after the 1.2 second wind-up, so with the default 10
        // seconds the next charge can start about 11.2 seconds after this one.
        chargeCooling = true;
        isBusy = true;

        navMeshAgent.ResetPath();
        navMeshAgent.Stop();
        animator.SetTrigger(activateHash);

        if (chargeRoar.Length > 0) {
            int randIndex = Random.Range(0, chargeRoar.Length);
            enemy.audioSource.PlayOneShot(chargeRoar[randIndex]);
        }

        StartCoroutine(LookAt());

        yield return shortWait;

        // Raycast forward
        if (Physics.Raycast(transform.position, transform.forward, out hit, 75f, chargeMask)) {
            targetPoint = hit.point;
        }
        else {
            // With nothing on chargeMask within 75 units, the aim point is 75 units straight ahead
            // in local space.
            hit.point = transform.TransformPoint(Vector3.forward * 75f);
            targetPoint = hit.point;
        }

        // Sample nav mesh and reroute to valid position
        if (NavMesh.SamplePosition(targetPoint, out nHit, 75f, 1)) {
            targetPoint = nHit.position;
        }

        if (navMeshAgent.SetDestination(targetPoint)) {
            navMeshAgent.Resume();
            previousTargets = new List<Transform>();
            ChargeState(true);
            isCharging = true;
        }
        else {
            isCharging = false;
            navMeshAgent.Resume();
        }
        isBusy = false;

        yield return new WaitForSeconds(chargeCooldown);
        chargeCooling = false;
    }

    /// <summary>
    /// Runs every charging frame, so the destination follows the charger's own facing rather than
    /// the target, and the charge runs in a straight line.
    /// </summary>
    void ChargeMove () {
        // Raycast forward
        if (Physics.Raycast(transform.position, transform.forward, out hit, 75f, chargeMask)) {
            targetPoint = hit.point;
        }
        else {
            hit.point = transform.TransformPoint(Vector3.forward * 75f);
            targetPoint = hit.point;
        }

        // Sample nav mesh and reroute to valid position
        if (NavMesh.SamplePosition(targetPoint, out nHit, 75f, 1)) {
            targetPoint = nHit.position;
        }

        // A failed destination clears isCharging and isBusy, so Update stops calling this method.
        if (!navMeshAgent.SetDestination(targetPoint)) {
            isBusy = false;
            isCharging = false;
            navMeshAgent.Resume();
        }
    }

    IEnumerator LookAt () {
        float percent = 0.0f;

        while (percent < 1.0f) {
            percent += Time.deltaTime;
            // The target is taken at the charger's own height, so the look direction stays level.
            Quaternion targetRotation = Quaternion.LookRotation(closestPlayer.position - new Vector3(myTransform.position.x, closestPlayer.position.y, myTransform.position.z));
            // percent grows by frame time and is also the Slerp fraction from the current
            // rotation, so the turn completes after about one second.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, targetRotation, percent);

            yield return null;
        }
    }

    IEnumerator MovePlayer(CharacterController cc, Vector3 force) {
        // Each frame the force shrinks toward zero by a factor of 5 times the frame time; from a y
        // of 12.5 at 60 frames per second, it falls below 0.2 after about 48 frames, roughly 0.8
        // seconds.
        while (force.y > 0.2f) {
            cc.Move(force * Time.deltaTime);
            force = Vector3.Lerp(force, Vector3.zero, 5 * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator MoveRigidbody (Rigidbody rb, Vector3 force) {
            rb.AddForce(force, ForceMode.Impulse);
            yield return null;
    }

    IEnumerator Stunned () {
        isBusy = true;
        navMeshAgent.Stop();

        yield return new WaitForSeconds(stunnedTime);

        navMeshAgent.Resume();
        isBusy = false;
    }

    void OnDrawGizmos() {
        // Display position that the agent is going 
        Gizmos.color = Color.red;
        // ChargeState(false) zeroes hit.point, so the destination sphere shows only while a charge
        // aim is set.
        if (hit.point != Vector3.zero) {
            Gizmos.DrawSphere(navMeshAgent.destination, 1);
        }
    }

    void OnTriggerEnter (Collider other) {
        if (!isCharging) {
            return;
        }

        // Check for valid targets
        Transform target = other.transform;
        Vector3 vel = navMeshAgent.velocity.normalized;
        // Replacing y with 0.8 adds lift: a level velocity of (1, 0, 0) becomes (1, 0.8, 0), about
        // (0.78, 0.62, 0) once normalized, so the impact is about (15.6, 12.5, 0).
        vel.y = 0.8f;
        impactForce = vel.normalized * 20f;

        foreach (Transform previousTarget in previousTargets) {
            // A destroyed previous target is skipped.
            if (previousTarget == null || target == null) {
                continue;
            }
            
            if ((target == previousTarget) || target.IsChildOf(previousTarget)) {
                return; // Don't do damage more than once
            }
        }

        if (other.GetComponent<Rigidbody>() && !other.transform.IsChildOf(myTransform)) {
            StartCoroutine(MoveRigidbody(other.GetComponent<Rigidbody>(), impactForce));
        }

        Entity entity = target.GetComponent<Entity>();
        // Direction and hit point come from the collider's own transform, taken before target is
        // moved up to the entity.
        Vector3 diff = target.position - transform.position;
        Quaternion diffQuat = Quaternion.LookRotation(diff);
        Vector3 hitPoint = target.position;
        // Climbs the parents until an Entity is found or the root is reached; that transform is
        // recorded, so other colliders under it are skipped later.
        while (entity == null && target.parent) {
            target = target.parent;
            entity = target.GetComponent<Entity>();
        }
        previousTargets.Add(target);

        // A player with a CharacterController is knocked back, and the charge ends with a stun
        // just as it does on hitting a wall.
        if (target.tag == "Player" && other.GetComponent<CharacterController>()) {
            StartCoroutine( MovePlayer(other.transform.GetComponent<CharacterController>(), impactForce) );
            ChargeState(false);
            StartCoroutine(Stunned());

            ChargeStopEffects();
        }

        // Check for enemies
        Enemy enemy = target.GetComponent<Enemy>();
        // Damage skips the charger itself, its children and Cyclone colliders; enemies take
        // directional damage unless immortal, and any other entity takes plain damage.
        if (entity && !target.IsChildOf(myTransform) && target != myTransform && !other.GetComponent<Cyclone>()) {
            if (enemy) {
                if (!entity.immortal) {
                    entity.TakeDamageFromDirection(chargeDamage, diffQuat, hitPoint, 0.5f);
                }
            }
            else {
                entity.TakeDamage(chargeDamage, 0.5f, string.Empty, true);
            }
        }
    }

    void ChargeState (bool value) {
        // Auto braking is off during a charge, so the agent keeps full speed near its destination.
        navMeshAgent.autoBraking = !value;
        oldPos = transform.position;

        if (!navMeshAgent.enabled) {
            return;
        }

        // Set Particles
        if (value) {
            runSmoke.enableEmission = true;
            runSmoke.Play();
            navMeshAgent.stoppingDistance = 1;

            enemy.SetLayer(21);

            navMeshAgent.acceleration = 50.0f;
            navMeshAgent.speed = chargingSpeed;
            navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }

        else {
            navMeshAgent.stoppingDistance = 3;
            navMeshAgent.velocity = Vector3.zero;

            enemy.SetLayer(14);

            isCharging = false;
            isBusy = false;
            runSmoke.enableEmission = false;
            hit.point = Vector3.zero;

            if (navMeshAgent.enabled) {
                navMeshAgent.ResetPath();
                navMeshAgent.acceleration = enemy.maxAcceleration;
                navMeshAgent.speed = enemy.maxSpeed;
                navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
            }
        }
    }

    protected void FindPlayer () {
        if (betrayer) {
            closestGO = FindClosestEnemy();

            if (closestGO) {
                closestPlayer = closestGO.transform;
            }
            else {
                return;
            }
        }
        else {
            closestGO = FindClosestPlayer();

            if (closestGO) {
                closestPlayer = closestGO.transform;
            }
            else {
                return; // Exit if no close player exists
            }
        }

        dist = Vector3.Distance(closestPlayer.position, myTransform.position);
        // The first time a target is within aggroRange, or at once if startAggroed, the agent,
        // animator, colliders and renderers are switched on; inRange stops this from repeating.
        if (!inRange) {
            if (dist <= aggroRange || startAggroed) {
                navMeshAgent.enabled = true;
                animator.enabled = true;

                enemy.SetColliders(true);

                Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in renderers) {
                    r.enabled = true;
                }
                inRange = true;
            }
        }
        if (!isAggroed && !isWandering && navMeshAgent.enabled && wanderRandomly) {
            StartCoroutine(Wander());
        }
    }

    void ChargeStopEffects () {
        // Spawn Particle
        GameObject particle = Instantiate(stopEffect, myTransform.position, myTransform.rotation) as GameObject;
        particle.transform.parent = transform;

        // Play a charge stop sound
        if (chargeStop.Length > 0) {
            int randIndex = Random.Range(0, chargeStop.Length);
            enemy.audioSource.PlayOneShot(chargeStop[randIndex]);
        }

        
    }

    public void ForceChargeStop () {
        ChargeState(false);
        // Stopping all coroutines also cancels a running stun and the cooldown timer, so
        // chargeCooling is cleared by hand.
        StopAllCoroutines();
        chargeCooling = false;
        if (navMeshAgent.enabled) {
            navMeshAgent.Resume();
        }
    }
}
