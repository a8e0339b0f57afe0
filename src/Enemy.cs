/*
 * Drives a pooled enemy on top of Entity. Awake caches its animator, NavMeshAgent, colliders and
 * rigidbodies, and OnEnable restores health and flags and rerolls look and speed each time the
 * object is reused. Hits go through the Entity damage path, start a short daze that pauses the
 * agent, and emit pooled blood particles. Die hands the body to physics and turns off navigation
 * and AI; Update then waits for the body to settle before DisableEnemyStuff deactivates it.
 * Knockback, Freeze and Slow are coroutines that share isDazed, isSlowed and isFrozen, which
 * Update and the other coroutines check before touching the agent again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Enemy : Entity
{
    private Animator animator;
    private NavMeshAgent navMeshAgent;
    /// <summary>
    /// Base speed, rolled in OnEnable or Slow; ChangeSpeed derives navMeshAgent.speed from it every
    /// frame while fasterTurning is on and the enemy is neither dazed nor slowed, so a direct write
    /// to the agent speed is overwritten then.
    /// </summary>
    private float curSpeed;
    public float minSpeed = 3f;
    public float maxSpeed = 8f;
    public float minAcceleration = 2f;
    public float maxAcceleration = 8f;
    public float dazedTime = 0.2f;
    public bool burning;
    private bool isDazed;
    private bool isFrozen;
    private bool isSlowed;
    public bool catchesFire = true;
    public GameObject frostRock;
    public bool canBeDazed = true;
    public bool randomSkin;
    [HideInInspector]
    public Vector2 offset;
    public ObjectPool bloodPool;
    private int hitHash;
    private int knockbackHash;
    private int deadHash;
    private int riseHash;
    private AI ai;
    public AudioClip[] aggroSounds;
    public AudioClip[] attackSounds;
    public bool randomStartSpeed = true;
    public bool randomStartColor = true;
    public bool fasterTurning = true;
    public int spawnPoints = 1;
    public bool bloodEffects = true;
    private Transform myTransform;
    /// <summary>
    /// Every rigidbody in the hierarchy, the root's own included; SetKinematic switches them
    /// together between agent-driven and physics-driven.
    /// </summary>
    private Rigidbody[] rigidBodies;
    /// <summary>
    /// Every collider in the hierarchy, root included, used by SetLayer and SetColliders.
    /// </summary>
    private Collider[] colliders;
    /// <summary>
    /// Only the colliders on the root object, turned off on death when hasRagdolls so the limb
    /// colliders carry the body.
    /// </summary>
    private Collider[] rootColls;
    /// <summary>
    /// Time.time at death; Update waits at least 5 seconds past this before disabling.
    /// </summary>
    private float timeFromDeath;
    public float ragdollStopTime = 5f;
    /// <summary>
    /// Health at Awake, copied back in OnEnable so a reused enemy starts at full health.
    /// </summary>
    private float originalHealth;
    public bool playSpawnAnimation;
    public bool deathEffects;
    public bool hasRagdolls;
    public GameObject deathParticle;
    public bool disableAnimatorOnDeath = true;
    private Rigidbody myRigidbody;
    public MobileSpawner mobileSpawner;
    private LineRenderer line;
    private SteamStatsAndAchievements m_StatsAndAchievements;
    [SerializeField]
    private WaitForSeconds deathDisableTimer = new WaitForSeconds(5f);

    public override void Awake ()
    {
        base.Awake ();
        ai = GetComponent <AI>();
        originalHealth = health;
        myRigidbody = GetComponent <Rigidbody> ();
        if (!gui) {
            gui = GameGUI.current;
        }
        myTransform = transform;
        animator = GetComponentInChildren <Animator>();
        // Only clones of this prefab name pick a run animation; the int overload of Random.Range
        // excludes 3, so RunIndex is 0, 1 or 2.
        if (gameObject.name == "BasicZombie(Clone)") {
            animator.SetInteger ("RunIndex", UnityEngine.Random.Range (0, 3));
        }
        navMeshAgent = GetComponent <NavMeshAgent>();
        colliders = GetComponentsInChildren <Collider>();
        rootColls = GetComponents <Collider>();
        rigidBodies = GetComponentsInChildren <Rigidbody>();
        // Tags every limb object as Enemy, not just the root.
        foreach (Rigidbody rb in rigidBodies) {
            rb.gameObject.tag = "Enemy";
        }
        // Hashes are computed once so each trigger call skips a string lookup.
        hitHash = Animator.StringToHash ("Hit");
        deadHash = Animator.StringToHash ("Dead");
        knockbackHash = Animator.StringToHash ("Knockback");
        riseHash = Animator.StringToHash ("Rise");
        m_StatsAndAchievements = SteamStatsAndAchievements.instance;
    }

    public override void OnEnable ()
    {
        base.OnEnable ();
        // Undoes what Die and the status coroutines change, since pooled enemies are re-enabled
        // rather than recreated.
        health = originalHealth;
        burning = false;
        isFrozen = false;
        isSlowed = false;
        dead = false;
        ai.enabled = true;
        navMeshAgent.enabled = true;
        animator.enabled = true;
        // Brings back colliders that DisableEnemyStuff turned off and moves them from layer 15 to
        // 14, with kinematic bodies so the agent, not physics, moves the enemy.
        SetColliders (true);
        SetLayer (14);
        SetKinematic (true);
        if (playSpawnAnimation) {
            StartCoroutine (PlayRiseAnimation ());
        }
        
        // The body runs once per renderer, so the skin and speed rolls repeat for each one and the
        // last renderer's speed and acceleration are what stay on the agent.
        foreach (Renderer r in renderers) {
			if (r.material.HasProperty ("_OutlineColor")) {
				r.material.SetColor ("_OutlineColor", origOutlineColor);
			}

			if (randomStartColor) {
				if (r.material.HasProperty ("_Color") || r.material.HasProperty ("_MainColor")) {
					float col = UnityEngine.Random.Range (0.4f, 0.9f);
					r.material.color = new Color (col, col, col);
				}
			}

			if (!randomStartColor && origColor != Color.black) {
				r.material.color = origColor;
			}

			// The switch picks one of three texture offsets for the main, _Illum and _Cloth maps,
			// and _Illum also gets a random tint.
			if (randomSkin) {
				int skinNumber = UnityEngine.Random.Range (0, 3);
				offset = new Vector2 (0f, 0f);
				switch (skinNumber) {
				case 0:
					offset = new Vector2 (0f, 0f);
					break;
				case 1:
					offset = new Vector2 (0.0f, 0.5f);
					break;
				case 2:
					offset = new Vector2 (0.5f, 0.5f);
					break;
				}
				r.material.mainTextureOffset = offset;
				r.material.SetTextureOffset ("_Illum", offset);
				r.material.SetTextureOffset ("_Cloth", offset);
				r.material.SetColor ("_Illum", new Color (UnityEngine.Random.Range (0f, 1f), UnityEngine.Random.Range (0f, 1f), UnityEngine.Random.Range (0f, 1f)));
			}

			if (randomStartSpeed) {
				// Example with the default 3 to 8 range: a roll of 6 has a one in two chance of
				// halving to 3 within the first minute; on the endless city level one roll in
				// three is multiplied by 1.5, and elsewhere after ten minutes the factor grows 0.1
				// per minute, so at fifteen minutes 6 becomes 6 × 1.7 = 10.2.
				curSpeed = UnityEngine.Random.Range (minSpeed, maxSpeed);

				// add some speed dynamics
				if (UnityEngine.Random.Range (0, 2) == 1 && (Time.timeSinceLevelLoad / 60) < 1f) {
					curSpeed *= .5f;
				}
				if (Application.loadedLevel == MainMenu.SURVIVAL_LEVEL_3_ENDLESS_CITY && UnityEngine.Random.Range (0, 3) == 1) {
					curSpeed *= 1.5f;
				} else if ((Time.timeSinceLevelLoad / 60) > 10f) {
					curSpeed *= 1.2f + (((Time.timeSinceLevelLoad / 60) - 10f) * 0.1f);
				}
				navMeshAgent.speed = curSpeed;
				navMeshAgent.acceleration = UnityEngine.Random.Range (minAcceleration, maxAcceleration);
			}
		}
	}
    
    void Start ()
    {
        // The spawner falls back to the shared one; bloodPool always comes from ObjectPoolList,
        // replacing any inspector value.
        if (!mobileSpawner) {
            mobileSpawner = MobileSpawner.current;
        }
        SetLayer (14);
        bloodPool = ObjectPoolList.current.bloodPool;
    }

    void OnDisable ()
    {
        // Keeps the spawner's list to live enemies; Die removes the entry too, and List.Remove on
        // a missing entry just returns false.
        if(mobileSpawner)
            mobileSpawner.enemyList.Remove (gameObject);
    }

    /// <summary>
    /// Only the daze uses time; the base call always gets 0.2 and no attacker name, and bleed only
    /// gates the blood effect here.
    /// </summary>
    public override void TakeDamage (float dmg, float time = 0.2F, string attackerName = "", bool bleed = true)
    {
        if (!dead) {
            animator.SetTrigger (hitHash);
            StartCoroutine (IsDazed (time));
            base.TakeDamage (dmg, 0.2F, "");
            ai.IsHit ();
            if (bloodEffects && bleed) {
                GameObject bloodEffect = bloodPool.GetNextObject ();
                bloodEffect.transform.position = myTransform.position;
                bloodEffect.transform.eulerAngles = new Vector3 (0f, transform.eulerAngles.y, 0f);
                bloodEffect.SetActive (true);
                // Particle count is a tenth of the damage, clamped to 1..20: 35 damage gives 3 by
                // integer division, 5 gives 1, 500 gives 20.
                bloodEffect.GetComponent <ParticleSystem> ().Emit (Mathf.Clamp(Mathf.RoundToInt (dmg) / 10, 1, 20));
            }
        }
    }

    /// <summary>
    /// Same flow as TakeDamage, but blood appears at the hit point turned to the given yaw, and
    /// IsHit is sent as a message that may have no receiver.
    /// </summary>
    public override void TakeDamageFromDirection (float dmg, Quaternion bloodRotation, Vector3 bloodPoint, float time = 0.2F)
    {
        if (!dead) {
            animator.SetTrigger (hitHash);
            StartCoroutine (IsDazed (time));
            base.TakeDamage (dmg, 0.2F);
            ai.SendMessage ("IsHit", SendMessageOptions.DontRequireReceiver);
            if (bloodEffects) {
                GameObject bloodEffect = bloodPool.GetNextObject ();
                bloodEffect.transform.position = bloodPoint;
                bloodEffect.transform.eulerAngles = new Vector3 (0f, bloodRotation.eulerAngles.y, 0f);
                bloodEffect.SetActive (true);
                bloodEffect.GetComponent <ParticleSystem> ().Emit (Mathf.Clamp(Mathf.RoundToInt (dmg) / 10, 1, 20));
            }
        }
    }

    public override void Die ()
    {
        if (m_StatsAndAchievements) {
            m_StatsAndAchievements.AddEnemyDeath (1);
        }
        animator.SetBool (deadHash, true);
        SetKinematic (false);
        if (hasRagdolls) {
            SetRootColliders (false);
        }

        // With physics in charge, the agent's last velocity is added to the root body so the
        // corpse keeps its running momentum.
        myRigidbody.velocity += navMeshAgent.velocity;

        if (disableAnimatorOnDeath) {
            animator.enabled = false;
        }
        navMeshAgent.enabled = false;
        // spawnPoints becomes the loot multiplier of Entity.Die(int).
        base.Die (spawnPoints);
        ai.StopAllCoroutines ();
        ai.enabled = false;
        timeFromDeath = Time.time;
        // Layer 15 holds after death until OnEnable sets 14 again.
        SetLayer (15);
        if (mobileSpawner)
            mobileSpawner.enemyList.Remove (gameObject);
        else Debug.Log (name + " mobileSpawner not set");
        if (deathEffects) {
            var effect = Instantiate (deathParticle, myTransform.position, myTransform.rotation) as GameObject;
            effect.transform.parent = myTransform.parent;
        }
    }

    protected void SetKinematic (bool newValue)
    {
        foreach (Rigidbody r in rigidBodies) {
            r.isKinematic = newValue;
        }
    }

    public void SetLayer (int newValue)
    {
        foreach (Collider c in colliders) {
            c.gameObject.layer = newValue;
        }
    }

    public void SetColliders (bool newValue)
    {
        // Logs instead of toggling when Awake found no colliders.
        if (colliders.Length > 0) {
            for (int i = 0; i < colliders.Length; i++) {
                colliders [i].enabled = newValue;
            }
        } else {
            Debug.Log (transform.name + ": colliders not set");
        }
    }

    public void SetRootColliders (bool newValue)
    {
        if (rootColls.Length > 0) {
            for (int i = 0; i < rootColls.Length; i++) {
                rootColls [i].enabled = newValue;
            }
        } else {
            Debug.Log (transform.name + ": RootColliders not set");
        }
    }

    /// <summary>
    /// Waits a frame, freezes the ragdoll and drops its colliders, then deactivates the object
    /// after deathDisableTimer so the pool can reuse it.
    /// </summary>
    IEnumerator DisableEnemyStuff ()
    {
        yield return null;
        SetKinematic (true);
        SetColliders (false);
        yield return deathDisableTimer;
        gameObject.SetActive (false);
    }

    IEnumerator IsDazed (float time = 0.2f)
    {
        // Does nothing when the agent cannot be stopped; after the wait isDazed is cleared either
        // way, but the agent resumes only for a living, unslowed enemy still on the NavMesh,
        // leaving a slowed enemy to Slow's own resume.
        if (canBeDazed && navMeshAgent.enabled && navMeshAgent.isOnNavMesh) {
            navMeshAgent.Stop ();
            isDazed = true;
            yield return new WaitForSeconds (time);
            if (!dead && !isSlowed && navMeshAgent.enabled && navMeshAgent.isOnNavMesh) {
                isDazed = false;
                navMeshAgent.Resume ();
            }
            else
                isDazed = false;
        }
    }

    public IEnumerator Knockback (Vector3 dir)
    {
        // Hands the root body to physics with rotation frozen and the agent off, pushes along dir
        // (velocity zeroed and impulse 80 for Charger objects, 20 otherwise), and after two
        // seconds restores layer 14, kinematic bodies and the agent if still alive.
        SetKinematic (false);
        myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        animator.SetTrigger (knockbackHash);
        navMeshAgent.enabled = false;
        gameObject.layer = 20;
        if (gameObject.name == "Charger" || gameObject.name == "Charger(Clone)") {
            myRigidbody.velocity = Vector3.zero;
            myRigidbody.AddForce (dir * 80f, ForceMode.Impulse);
        } else
            myRigidbody.AddForce (dir * 20f, ForceMode.Impulse);
        yield return new WaitForSeconds (2);
        if (!dead) {
            gameObject.layer = 14;
            SetKinematic (true);
            navMeshAgent.enabled = true;
            myRigidbody.constraints = RigidbodyConstraints.None;
        }
    }

    public IEnumerator Freeze ()
    {
        // Agent, AI and animation stop for five seconds; isFrozen clears even if the enemy died,
        // but the components return only for a living one.
        navMeshAgent.enabled = false;
        ai.enabled = false;
        animator.enabled = false;
        isFrozen = true;
        yield return new WaitForSeconds (5f);
        isFrozen = false;
        if (!dead) {
            navMeshAgent.enabled = true;
            ai.enabled = true;
            animator.enabled = true;
        }
    }

    public IEnumerator Slow ()
    {
        isSlowed = true;
        // Example: minSpeed 3 gives 1.8 for two seconds; ChangeSpeed skips slowed enemies so this
        // value holds.
        navMeshAgent.speed = minSpeed * .6f;
        yield return new WaitForSeconds (2f);
        if (!dead) {
            // Speed and acceleration are rerolled without OnEnable's level-time scaling, and
            // turning speed becomes 100 times the new speed.
            curSpeed = UnityEngine.Random.Range (minSpeed, maxSpeed);
            navMeshAgent.speed = curSpeed;
            navMeshAgent.acceleration = UnityEngine.Random.Range (minAcceleration, maxAcceleration);
            navMeshAgent.angularSpeed = navMeshAgent.speed * 100f;
            isSlowed = false;
            if (!isDazed && navMeshAgent.enabled && navMeshAgent.isOnNavMesh) {
                navMeshAgent.Resume ();
            }
        }
    }

    void Update ()
    {
        if (navMeshAgent.enabled) {
            if (fasterTurning && !isDazed && !isSlowed)
                ChangeSpeed ();
        }
        if (dead) {
            // Starts DisableEnemyStuff when the corpse has nearly stopped and five seconds have
            // passed since death; the check repeats each frame while this holds.
            if (myRigidbody.velocity.magnitude < 0.01f && Time.time > timeFromDeath + 5f) {
                StartCoroutine (DisableEnemyStuff ());
            }
        }
        // A frozen enemy that dies sends Explode to frostRock once, since isFrozen is cleared
        // right after.
        if (isFrozen && dead) {
            if (frostRock != null) {
                frostRock.SendMessage ("Explode");
                isFrozen = false;
            }
        }
    }

    private void ChangeSpeed ()
    {
        // Speed falls linearly with the angle to the next steering point: 0° keeps full curSpeed,
        // 90° gives 0.55 of it, 180° gives 0.1.
        float angle = Vector3.Angle (myTransform.forward, (navMeshAgent.steeringTarget - myTransform.position));
        float modifier = 1 - 0.9f * angle / 180;
        navMeshAgent.speed = curSpeed * modifier;
    }

    void OnDrawGizmosSelected ()
    {
        // While selected in the editor and aggroed, shows the agent path through a lazily added
        // LineRenderer, one vertex per path corner, destroyed once dead.
        Gizmos.color = Color.magenta;
        if (ai && ai.isAggroed) {
            if (navMeshAgent == null || navMeshAgent.path == null) {
                return;
            }
            if (line == null) {
                line = gameObject.AddComponent <LineRenderer>();
                line.material = new Material (Shader.Find ("Sprites/Default")) { color = Color.yellow };
                line.SetWidth (.5f, .5f);
                line.SetColors (Color.yellow, Color.yellow);
            }
            var path = navMeshAgent.path;
            line.SetVertexCount(path.corners.Length);
            for (int i = 0; i < path.corners.Length; i++) {
                line.SetPosition (i, path.corners[i]);
            }
            if (dead) {
                Destroy (line);
            }
        }
    }

    IEnumerator PlayRiseAnimation ()
    {
        // Keeps the AI off for 1.5 s while the rise animation plays, with all child renderers
        // shown.
        ai.aiOn = false;
        animator.enabled = true;
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers) {
            r.enabled = true;
        }

        animator.SetTrigger (riseHash);
        yield return new WaitForSeconds (1.5f);
        ai.aiOn = true;
    }
}
