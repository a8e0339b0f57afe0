/*
 * Drives a fat zombie that follows the closest player through the inherited AI routines and, on a
 * cooldown, pukes at players inside a distance band. OnEnable arms the first cooldown. Once
 * pukeReady is true, Update measures the distance and either sets the Puke animation trigger or
 * retries one second later. Puke spawns a pooled projectile and a puddle at the target, halts the
 * NavMeshAgent, restarts the recharge and resumes movement after one second.
 */
using UnityEngine;
using System.Collections;

public class FatZo_AI : AI
{
    public Transform runSmoke;
    public GameObject stopEffect;

    public float stunnedTime = 1.5f;

    public float pukeMaxRange;
    public float pukeMinRange;
    public float pukeRechargeTime;
    private RaycastHit hit;
    protected int pukeHash;
    private bool pukeReady;
    public GameObject pukeEffect;
    public GameObject puke;


    private void Start()
    {
        enemy = GetComponent<Enemy>();
        // Hashed once, so Update sets the trigger without a string lookup.
        pukeHash = Animator.StringToHash("Puke");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GetComponent<Collider>().enabled = true;

        // The coroutine's first wait keeps pukeReady false until pukeRechargeTime passes, so a
        // freshly enabled zombie can't puke at once.
        StartCoroutine(PukeCooldown(pukeRechargeTime));
        pukeReady = false;
    }

    // Update is called once per frame
    private void Update()
    {
        UpdateAnimState();
        FindPlayer();
        DetectPlayer();
        if (navMeshAgent.isActiveAndEnabled)
        {
            CalculatePath();
            FollowAndAttack();
        }
        if (enemy.dead)
        {
            // Halts any pending cooldowns, so they no longer set pukeReady for a dead zombie.
            StopAllCoroutines();
        }

        if (pukeReady)
        {
            GameObject tclosestPlayer = FindClosestPlayer();

            if (null == tclosestPlayer)
            {
                // Readiness is kept and the check repeats next frame; this return also skips the
                // distance shutdown below.
                return;
            }

            closestPlayer = tclosestPlayer.transform;
            dist = Vector3.Distance(closestPlayer.position, myTransform.position);

            // Readiness is spent before the range test, so out-of-band targets get a one-second
            // retry. With min 5 and max 20, a player at 12 triggers the animation and one at 25
            // waits.
            pukeReady = false;
            
            if(dist < pukeMaxRange && dist > pukeMinRange)
            {           
                animator.SetTrigger(pukeHash);
                
            }
            else
            {
               StartCoroutine(PukeCooldown(1));
            }
        }

        // Uses whatever dist holds, refreshed just above when the puke branch ran; past 100 the
        // zombie deactivates.
        if(dist > 100)
        {
         gameObject.SetActive(false);	
        }
    }



    public void Puke()
    {
        GameObject tclosestPlayer = FindClosestPlayer();
        if (null == tclosestPlayer)
        {
            StartCoroutine(PukeCooldown(1));
            return;
        }
        closestPlayer = tclosestPlayer.transform;
        dist = Vector3.Distance(closestPlayer.position, myTransform.position);
        Vector3 target = closestPlayer.transform.position;

        puke = ObjectPoolList.current.fatzombiePukePool.GetNextObject();
        // The projectile starts 3 units above the zombie, facing its heading; the puddle goes
        // straight to the player's position.
        puke.transform.position = new Vector3(myTransform.position.x, myTransform.position.y + 3, myTransform.position.z);
        puke.transform.rotation = myTransform.rotation;
        puke.SetActive(true);

        pukeEffect = ObjectPoolList.current.fatzombiePukePuddlePool.GetNextObject();
        pukeEffect.transform.position = target;
        pukeEffect.transform.rotation = transform.rotation;
        pukeEffect.SetActive(true);

        navMeshAgent.Stop();

        transform.LookAt(target);
        // Two timers: the recharge sets pukeReady, and the one-second wait resumes the agent
        // stopped above.
        StartCoroutine(PukeCooldown(pukeRechargeTime));
        StartCoroutine(PukeAnimCooldown());
    }

    IEnumerator PukeCooldown(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        pukeReady = true;
    }

    IEnumerator PukeAnimCooldown()
    {
        yield return new WaitForSeconds(1);
        navMeshAgent.Resume();
    }


    IEnumerator LookAt(Vector3 target)
    {
        Quaternion targetRotation = Quaternion.LookRotation(target - new Vector3(myTransform.position.x, 0, myTransform.position.z));
        float i = 0.0f;
        float rate = 1f;

        while (i < 1.0f) {
            i += Time.deltaTime * rate;

            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, targetRotation, i);
            yield return null;
        }

        yield return null;
    }
    
    IEnumerator MovePlayer(CharacterController cc, Vector3 force)
    {
        while (force.magnitude > 0.2f)
        {
            cc.Move(force * Time.deltaTime);
            force = Vector3.Lerp(force, Vector3.zero, 5 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator MoveRigidbody(Rigidbody rb, Vector3 force)
    {
        rb.AddForce(force,ForceMode.VelocityChange);
        yield return null;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        if (hit.point != Vector3.zero)
        {
            Gizmos.DrawSphere(navMeshAgent.destination, 1);
        }
    }
}
