using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy brain: throttled pathing toward the nearest living player (or, while betraying, the
/// nearest aggroed enemy), melee via animation events, wander when idle, and sleep or deactivate by
/// distance.
/// </summary>
public class AI : MonoBehaviour
{
    public float aggroRange = 20f;
    public float attackRange = 1f;
    public float damage = 5f;
    protected float dist;
    public float fieldOfViewAngle = 110f;
    protected bool inRange;
    public bool isAggroed;
    public bool startAggroed;

    // Components
    protected NavMeshAgent navMeshAgent;
    protected float currentSpeed;
    protected Animator animator;
    protected int speedHash;
    protected int attackHash;
    protected int randomAttackHash;
    protected Transform myTransform;
    protected AnimatorStateInfo currentUpperBodyState;
    protected bool canAttack = true;
    /// <summary>
    /// Both hashes name the same state, so the attack checks below compare against the idle
    /// upper-body state.
    /// </summary>
    protected static int defTransState = Animator.StringToHash( "Upper body.def" );
    protected static int attackTransState = Animator.StringToHash( "Upper body.def" );
    protected float randomNumber;
    public LayerMask visionIgnoreMask;
    public bool wanderRandomly = true;
    protected bool isWandering;
    protected Enemy enemy;

    private float animSpeed = 0f;

    public Transform closestPlayer;
    public bool aiOn = true;

    protected bool isBusy;
    public bool betrayer;

    NavMeshPath path;
    public GameObject betrayalEffect;


    protected virtual void Awake()
    {
        enemy = GetComponent<Enemy>();
        myTransform = transform;

        // Get our NavMeshAgent
        navMeshAgent = GetComponent<NavMeshAgent>();
        // Holds the agent's own path object; CalculatePath refills this instance every half second
        // instead of allocating a new one.
        path = navMeshAgent.path;

        // Get our Animator
        animator = GetComponentInChildren<Animator>();
        speedHash = Animator.StringToHash( "Speed" );
        attackHash = Animator.StringToHash( "Attack" );
        randomAttackHash = Animator.StringToHash( "RandomAttack" );
    }


    /// <summary>
    /// Pooled enemies are re-enabled, so attack and betrayal state is cleared here rather than in
    /// Awake.
    /// </summary>
    protected virtual void OnEnable()
    {
        inRange = false;
        canAttack = false;
        betrayer = false;
        isWandering = false;


        // play a sound on spawn
        if ( enemy.aggroSounds.Length > 0 && enemy.audioSource )
        {
            int n = Random.Range( 0, enemy.aggroSounds.Length );
            enemy.audioSource.PlayOneShot( enemy.aggroSounds[ n ] );
        }
    }


    /// <summary>
    /// Linear scan by squared distance; players that are disabled or dead are skipped, and null
    /// comes back when none qualify.
    /// </summary>
    protected GameObject FindClosestPlayer()
    {
        GameObject closestTarget = null;
        float closestDistance = Mathf.Infinity; // check this near the end

        // find the position we will be comparing to, in this case it is this object's position
        Vector3 pos = myTransform.position;

        for ( int i = 0; i < Player.playerScripts.Count; i++ )
        {
            if ( ( !Player.playerScripts[ i ].enabled ) || Player.playerScripts[ i ].dead ) // just in case we accedentally find a player that is not enabled
                continue;

            // Indexes Player.players with the same i as playerScripts, so the two lists must stay
            // the same length and order.
            Vector3 distance = Player.players[ i ].transform.position - pos;

            float sqrDistanceToTarget = distance.sqrMagnitude; // get the magnitude from the "sqrMagnitude" which has some certain constraints that I wont type here, all we need to know is that it can be used to compare distances and get the closest one

            // Strict greater-than, so on equal distance the later player in the list wins.
            if ( sqrDistanceToTarget > closestDistance )
            {
                // no need for additional checks, just move on to the next target
                continue;
            }

            // if we made it here then hurray, we found our closest target
            closestTarget = Player.playerScripts[ i ].gameObject;
            closestDistance = sqrDistanceToTarget; // we need to update this one as well, not much point in having it here if we wont
        }

        return closestTarget; // phew! Go back to the caller function and tell them who we found
    }


    /// <summary>
    /// Returns the nearest other aggroed enemy; itself and objects tagged Enemy without an Enemy
    /// component are excluded.
    /// </summary>
    protected GameObject FindClosestEnemy()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag( "Enemy" );
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = myTransform.position;

        foreach ( GameObject go in gos )
        {
            Vector3 diff = ( go.transform.position - position );
            float curDistance = diff.sqrMagnitude;

            if ( curDistance < distance )
            {
                // Checked only after the distance test, so the GetComponent calls run just for
                // candidates that are nearer.
                if ( ( go.gameObject.GetComponent<Enemy>() != null ) && go.gameObject.GetComponent<AI>().isAggroed && go.gameObject != gameObject )
                {
                    closest = go.gameObject;
                    distance = curDistance;
                }
            }
        }
        return closest;
    }



    /// <summary>
    /// Order matters: animation state is read first, then the path, so FollowAndAttack uses this
    /// frame's upper-body state and the latest distance.
    /// </summary>
    void Update()
    {
        if ( !aiOn )
            return;

        UpdateAnimState();

        CalculatePath();

        FollowAndAttack();
    }


    /// <summary>
    /// Picks the target, refreshes dist, wakes a sleeping enemy once it is in aggro range, and
    /// starts wandering when idle.
    /// </summary>
    protected void FindPlayer()
    {

        // We only have to find the player once, and not every update.
        // However, it's possible for a player to leave the level and come back in online scenarios (but we dont have that implemented yet)

        // Also: I've kept it in this function for a reason, if we later on want to loop through all players and find the closest,
        // the code has all ready been written in FindClosestPlayer()

        // Also: We could make the check every... like, 0.2 s in this function if we want to.

        if ( betrayer == true )
        {
            GameObject go = FindClosestEnemy();

            if ( go != null )
            {
                closestPlayer = go.transform;
            }
            else
                return; // no point continuing execution if there is no player found in this function
        }
        else
        {
            GameObject go = FindClosestPlayer();

            if ( go != null )
                closestPlayer = go.transform;
            else
                return; // no point continuing execution if there is no player found in this function
        }


        // Get the distance between this instance and the closest player
        // closestPlayer can be unassigned
        if ( closestPlayer )
            dist = Vector3.Distance( closestPlayer.position, myTransform.position );

        // player isn't in range, so don't follow unless the enemy becomes aggroed
        // also do this if the navmeshagent has been disabled, then it should probably be re-eanbled
        // same for animator
        if ( !inRange )
        {
            // dist keeps its previous value when no target was found, since the method returns
            // early above.
            if ( dist <= aggroRange || startAggroed )
            {
                // fixes: Can't call SetDestination() when agent.enabled = false:

                navMeshAgent.enabled = true;
                // Agent and animator must be on before SetDestination or Wander run, because
                // FollowAndAttack turns the animator off past 30 m.
                animator.enabled = true;

                // enable the mesh renderer - hide it at the place while we search for players
                Renderer[] renderer = GetComponentsInChildren<Renderer>();

                foreach ( Renderer r in renderer )
                    r.enabled = true;

                inRange = true;
                enemy.SetColliders( true ); // enable the colliders
            }
        }

        // start to wander around
        if ( !isAggroed && !isWandering && navMeshAgent.enabled && wanderRandomly )
            StartCoroutine( Wander() );
    }


    /// <summary>
    /// Raises isAggroed once a player inside aggro range is within half the view cone and is the
    /// first thing a ray from one unit above the feet hits.
    /// </summary>
    protected void DetectPlayer()
    {

        // If player within aggro range, get the direction that the player is from the direction that this enemy is facing
        if ( dist <= aggroRange || startAggroed )
        {

            if ( isAggroed )
                return;

            // Assuming one of the players is in line of sight, aggro

            foreach ( PlayerController pc in enemy.gui.pc ) // pc can be null when disconnected, so we need a repopulate function
            {
                Vector3 direction = pc.transform.position - myTransform.position;
                float angle = Vector3.Angle( direction, myTransform.forward );


                // If the angle between forward and where the player is, is less than half the angle of
                // view then the player is in the sight range
                if ( angle < fieldOfViewAngle * 0.5f || startAggroed )
                {
                    // Raycast
                    RaycastHit hit;

                    // The ray runs 20 m regardless of aggroRange, so with a larger aggroRange a
                    // distant player in view cannot trigger aggro.
                    if ( Physics.Raycast( myTransform.position + myTransform.up, direction.normalized, out hit, 20f, visionIgnoreMask ) )
                    {
                        if ( hit.collider.gameObject.tag == "Player" )
                        {
                            isAggroed = true;

                            // Play an aggro sound
                            if ( enemy.aggroSounds.Length > 0 && enemy.audioSource )
                            {
                                int m = Random.Range( 0, enemy.aggroSounds.Length );
                                enemy.audioSource.PlayOneShot( enemy.aggroSounds[ m ] );
                            }
                        }
                    }
                }
            }
        }
    }


    Vector3 lastPendingPlayerPos;
    NavMeshHit _nHit;
    float _checkPathDelay = 0f;

    /// <summary>
    /// Runs at most every 0.5 s. Past 8 m it aims ahead of the player, e.g. velocity 4 m/s at dist
    /// 10 gives 4*3 = 12 m, clamped to 5 m.
    /// </summary>
    protected void CalculatePath()
    {
        _checkPathDelay -= Time.deltaTime;

        if ( _checkPathDelay > 0f )
            return;

        _checkPathDelay = 0.5f;

        // Unaggroed enemies skip FindPlayer entirely, so their dist stops updating until something
        // aggroes them.
        if ( !isAggroed && !startAggroed )
            return;

        FindPlayer();

        if ( closestPlayer == null )
            return;


        NavMeshCheck();


        if ( isAggroed && navMeshAgent.enabled && closestPlayer != null && closestPlayer && navMeshAgent.isOnNavMesh )
        {
            // If distance between this AI and closest player is more than 8 meters - look for more than 1 iter
            if ( dist > 8f )
            {
                CharacterController enemyCharacter = closestPlayer.GetComponent<CharacterController>();


                if ( enemyCharacter )
                {
                    // The lead scales with distance (dist * 0.3), so farther enemies aim further
                    // ahead, up to the 5 m clamp.
                    Vector3 shortPendingPlayerPos = closestPlayer.position + Vector3.ClampMagnitude( enemyCharacter.velocity * ( dist * 0.3f ), 5f ); // 5 meters max pred
                    Debug.DrawLine( myTransform.position, shortPendingPlayerPos, new Color( shortPendingPlayerPos.x, shortPendingPlayerPos.y, shortPendingPlayerPos.z ), 0.5f );

                    // Don't go trough a wall to reach the player.
                    // Camera wont show enemies inside a wall anyway (current camera implementation)
                    // But what if we implement a mini-map and want to show a red dot when a player is shooting? Then there is a desync between the red dot below/behind the wall and the enemy
                    // So to solve it, we add an extra check so we dont blindly follow the player if their position is predicted to be alittle bit inside of a wall
                    RaycastHit rHit;
                    // Cutting the lead at the first hit keeps the predicted point on the player's
                    // side of a wall.
                    if ( Physics.Linecast( closestPlayer.position, shortPendingPlayerPos, out rHit, visionIgnoreMask ) )
                        shortPendingPlayerPos = rHit.point;

                    // We always want the AI to move on the navmesh, so we return the closest position on navmesh for the predicted position
                    if ( !NavMesh.SamplePosition( shortPendingPlayerPos, out _nHit, 75f, 1 ) ) // 1 = walkable only
                    {
                        return;
                    }

                    // Find a path to player, but first check did the player move block by evaluating the pending pos
                    navMeshAgent.CalculatePath( _nHit.position, path );
                }
                else // for some reason we couldnt get the players character controller. But we still need to continue with at least basic pathfinding
                {
                    // We always want the AI to move on the navmesh, so we return the closest position on navmesh for the predicted position
                    if ( !NavMesh.SamplePosition( closestPlayer.position, out _nHit, 75f, 1 ) ) // 1 = walkable only
                    {
                        return;
                    }

                    // Find a path to player, but first check did the player move block by evaluating the pending pos
                    navMeshAgent.CalculatePath( _nHit.position, path );
                }

                // If the predicted path was successfull - go!
                if ( path.status == NavMeshPathStatus.PathComplete )
                {
                    // If the player candidate position is on the navmesh - go there
                    navMeshAgent.SetPath( path );
                }
                else
                {
                    // The retry targets the same sampled point, so a partial or invalid path
                    // leaves the agent on its previous path.
                    navMeshAgent.CalculatePath( _nHit.position, path );

                    if ( path.status == NavMeshPathStatus.PathComplete )
                        navMeshAgent.SetPath( path );
                }


            }
            // Otherwise look for less iter (faster and more accurate, but hell of iter gets used)
            else
            {
                // We always want the AI to move on the navmesh, so we return the closest position on navmesh for the predicted position

                if ( !NavMesh.SamplePosition( closestPlayer.position, out _nHit, 75f, 1 ) ) // 1 = walkable only
                {
                    return;
                }

                // create a path based on candidate
                navMeshAgent.CalculatePath( _nHit.position, path );

                if ( path.status == NavMeshPathStatus.PathComplete )
                    navMeshAgent.SetPath( path );
            }
        }
    }


    /// <summary>
    /// Melee and sleep logic, active only while the agent is enabled.
    /// </summary>
    protected virtual void FollowAndAttack()
    {
        // Attack if player is within attack range
        if ( navMeshAgent.enabled )
        {
            // If the player is within attack range
            if ( dist <= attackRange && isAggroed && !isBusy )
            {
                // Slow the agent down
                navMeshAgent.velocity = navMeshAgent.velocity / 2f;

                // Smooth transition into another random attack.
                if ( currentUpperBodyState.fullPathHash != attackTransState && !canAttack )
                {
                    // Integer Random.Range excludes the max, so this yields 0 or 1 only.
                    randomNumber = Mathf.Round( Random.Range( 0, 2 ) );
                    animator.SetFloat( randomAttackHash, randomNumber );
                    canAttack = true;
                }

                if ( currentUpperBodyState.fullPathHash == defTransState && !canAttack )
                {
                    canAttack = true;
                }

                // The trigger fires only from the idle upper-body state and then clears canAttack,
                // so one attack is queued per return to idle.
                if ( currentUpperBodyState.fullPathHash == defTransState && canAttack )
                {
                    animator.SetTrigger( attackHash );
                    canAttack = false;
                }

                // Look at the player
                Quaternion targetRotation = Quaternion.LookRotation( navMeshAgent.steeringTarget - new Vector3( myTransform.position.x, 0f, myTransform.position.z ) );
                // Only yaw is changed, turning at most angularSpeed degrees per second.
                myTransform.eulerAngles = Vector3.up * Mathf.MoveTowardsAngle( myTransform.eulerAngles.y, targetRotation.eulerAngles.y, navMeshAgent.angularSpeed * Time.deltaTime );
            }

            // if player is out of range disable all enabling values so enemies go back to sleep
            if ( dist > 30f )
            {
                // Beyond 30 m the enemy sleeps; FindPlayer re-enables it once it comes back inside
                // aggroRange.
                inRange = false;
                animator.enabled = false;
            }

            // if we are far away - shut off so less kills get stored in the queue and wont have to wait for their death anim to finish
            if ( dist > 100f )
            {
                // Beyond 100 m the object is deactivated; OnEnable resets its state when it is
                // reused.
                gameObject.SetActive( false );
            }
        }
    }


    /// <summary>
    /// Reads animator layer 1 (upper body); the speed value is a Manhattan sum of horizontal
    /// velocity, smoothed over 0.3 s.
    /// </summary>
    protected virtual void UpdateAnimState()
    {
        // Get the current animation state
        currentUpperBodyState = animator.GetCurrentAnimatorStateInfo( 1 );


        // Attacking is handled in FollowAndAttack();
        // Can't to attacking here because we should not set any values like navMesh.Stop if we are going to die from lethal damage

        // Movement and running
        {
            // Calculate the current speed of the enemy
            currentSpeed = Mathf.Abs( navMeshAgent.velocity.x ) + Mathf.Abs( navMeshAgent.velocity.z );

            // Set the speed parameter of the animator
            animator.SetFloat( speedHash, currentSpeed, 0.3f, Time.deltaTime );
        }
    }


    /**
     * Called by the Hit Player function on the attack animation
     */

    void HitPlayer()
    {
        // Only deal damage if player is still within the range of this attack. The extra 0.2 m of
        // grace over attackRange lets a swing land while the target steps back slightly.
        if ( dist <= attackRange + 0.2f )
        {
            // Deal damage to our target, and bleed from its position
            Entity enemyStats = closestPlayer.GetComponent<Entity>();

            // The enemy's object name is passed on as the attacker name.
            enemyStats.TakeDamage( damage, 0.2f, name );
        }
    }


    public void IsHit()
    {
        isAggroed = true;
    }


    /// <summary>
    /// Makes the enemy target the nearest aggroed enemy for 8 seconds; a dead enemy does nothing.
    /// </summary>
    protected IEnumerator Betrayal()
    {
        if ( !enemy.dead )
        {
            betrayer = true;


            if ( betrayalEffect != null )
            {
                GameObject bfx = Instantiate( betrayalEffect, transform.position + new Vector3( 0f, navMeshAgent.height, 0f ), Quaternion.identity ) as GameObject;
                // Parenting makes the effect follow the enemy.
                bfx.transform.SetParent( transform );
            }


            yield return new WaitForSeconds( 8f );
            betrayer = false;
        }
        else
            yield return null;
    }


    /// <summary>
    /// One wander leg: a random point within ±5 m on X and Z, held for 2 to 5 seconds. isWandering
    /// keeps FindPlayer from stacking legs.
    /// </summary>
    protected IEnumerator Wander()
    {
        isWandering = true;

        navMeshAgent.Resume(); // this should be in agent.SetDestination > overriden to resume automatically

        Vector3 rndPosWithin = new Vector3( myTransform.position.x + Random.Range( -5f, 5f ), myTransform.position.y, myTransform.position.z + Random.Range( -5f, 5f ) );
        // We always want the AI to move on the navmesh, so we return the closest position on navmesh for the predicted position

        NavMeshHit nHit;
        // On failure nHit holds no sampled position, so this leg is skipped.
        if ( !NavMesh.SamplePosition( rndPosWithin, out nHit, 10f, 1 ) ) // 1 = walkable only
        {
            Debug.Log( "AI wander samplepos not found" );
            isWandering = false;
            yield break;
        }

        navMeshAgent.SetDestination( nHit.position );


        yield return new WaitForSeconds( Random.Range( 2f, 5f ) );


        // Stops only if still unaggroed, so a chase that started mid-wander keeps moving.
        if ( navMeshAgent.enabled && !isAggroed )
            navMeshAgent.Stop();

        isWandering = false;
    }


    protected void OnAnimatorIK()
    {
        if ( animator )
        {
            // The head tracks the target only while alive, aggroed, active and not busy; otherwise
            // the look weight is cleared.
            if ( closestPlayer != null && isAggroed && aiOn && !enemy.dead && !isBusy )
            {
                animator.SetLookAtWeight( 1f, 0.2f );
                animator.SetLookAtPosition( closestPlayer.position );
            }
            else
            {
                animator.SetLookAtWeight( 0f );
            }
        }
    }


    /// <summary>
    /// Warps an awake, live enemy that has fallen off the mesh back to the nearest point within 99
    /// m, searching all areas (-1).
    /// </summary>
    private void NavMeshCheck()
    {

        if ( isBusy || !navMeshAgent.enabled || navMeshAgent.isOnNavMesh || enemy.dead || !aiOn || !inRange ) // dont check if its outside visibility anyway
            return;


        NavMeshHit navHit;
        NavMesh.SamplePosition( myTransform.position, out navHit, 99, -1 );
        navMeshAgent.Warp( navHit.position );
        navMeshAgent.Resume();

        Debug.Log( "Retuned " + name + " back to navmesh", gameObject );
    }
}
