/*
 * Moves a top-down camera each LateUpdate toward a computed target point, following either the
 * single player or the midpoint between two players. OnEnable reads Player.players to pick single
 * or co-op mode and snaps the camera above the start position; Awake must already have cached
 * myTransform for that. LateUpdate adjusts zOffset and xOffset with raycasts, computes
 * cameraTarget unless a Shake coroutine is running, then eases toward it in UpdatePosition. While
 * the shaking flag is set, the Shake coroutine owns cameraTarget and writes a jittered point every
 * frame, so LateUpdate skips its own calculation.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour {

    private Transform p1;
    private Transform p2;
    private bool OnePlayer = true;
    /// <summary>
    /// x is the minimum and y the maximum that co-op zoomDistance is clamped to.
    /// </summary>
    [SerializeField] private Vector2 zoomRestrictions;
    private float distanceBetweenPlayers;
    private float zoomDistance;
    /// <summary>
    /// Player separation below which co-op mode adds no zoom-out.
    /// </summary>
    public float zoomDeadZone;
    [SerializeField] private float xOffset;
    public float zOffset = 5f;
    /// <summary>
    /// The inspector zOffset captured in Awake, restored whenever no wall is pulling the camera in.
    /// </summary>
    private float originalZOffset;
    public float yOffset = 10f;
    public float smoothDamping = 14f;

    private Vector3 cameraTarget;
    private Transform target;

    /// <summary>
    /// Survival-mode distances from the player to an invisible wall, below which the camera offset
    /// starts shifting away from that wall.
    /// </summary>
    public float stopOffsetWestEast = 12f;
    public float stopOffsetNorth = 12f;
    public float stopOffsetSouth = 12f;
    /// <summary>
    /// Inspector toggle that fires one PlayShake and is cleared in the same LateUpdate.
    /// </summary>
    public bool test;
    private bool shaking;
    private Transform myTransform;
    public LayerMask invisiblewallLayer;

    /// <summary>
    /// Shake state kept between calls so that overlapping shakes can extend or restart a running
    /// one.
    /// </summary>
    private float shakeDuration;
    private float elapsed;
    private float previousMagnitude;
    private bool survival;

    public static GameCamera current;

    // Use this for initialization
    void Awake()
    {
        current = this;
        originalZOffset = zOffset;
        myTransform = transform;
    }

    void Start()
    {
        if (GameObject.FindObjectOfType<PlayerStartingPosition>().currentType == PlayerStartingPosition.StartType.SURVIVAL)
        {
            survival = true;
        }
    }

    void OnEnable()
    {
        int playcount = Player.players.Count;
        if (playcount == 1)
        {
            p1 = Player.players[0].transform;
            OnePlayer = true;
            target = p1;
            Debug.Log("Singleplayer camera");
        }
        if (playcount == 2)
        {
            p1 = Player.players[0].transform;
            p2 = Player.players[1].transform;
            OnePlayer = false;
            Debug.Log("Co-op camera");
        }

        myTransform.position = PlayerStartingPosition.current.transform.position + Vector3.up * 25f;
    }

    public void PlayShake()
    {
        // StopAllCoroutines ends any running Shake without clearing shaking, so a repeat call
        // during a shake adds 2 to shakeDuration: its magnitude of 10 is not greater than the
        // stored 10, so elapsed is not reset.
        StopAllCoroutines();
        StartCoroutine(Shake(2f, 10f));
    }

    /// <summary>
    /// When already shaking, the duration is added on, e.g. 1.5s left of 2 plus a new 1 gives
    /// shakeDuration 3 with elapsed kept. A stronger magnitude, or no shake in progress, instead
    /// restarts with exactly this duration from elapsed 0.
    /// </summary>
    public IEnumerator Shake(float duration, float magnitude)
    {
        StopCoroutine("Shake");

        if (shaking)
        {
            shakeDuration += duration;
        }

        if (shaking == false || magnitude > previousMagnitude)
        {
            shakeDuration = duration;
            elapsed = 0f;
        }

        shaking = true;
        previousMagnitude = magnitude;
        // Only y keeps the camera's position at the start; x and z are re-derived every frame from
        // the followed point, so the shake travels with the players.
        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < shakeDuration)
        {
            if (OnePlayer)
            {
                originalCamPos.z = target.position.z + zOffset;
                originalCamPos.x = target.position.x + xOffset;
            }
            if (!OnePlayer)
            {
                Vector3 midway = Vector3.Lerp(p1.position, p2.position, 0.5f);
                originalCamPos.z = midway.z + zOffset;
                originalCamPos.x = midway.x + xOffset;
            }
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / shakeDuration;
            // Full strength for the first 75% of the shake, then a linear fade to zero. At 50%
            // done, 4*0.5-3 = -1 clamps to 0, giving damper 1; at 87.5% done, 0.5 gives damper
            // 0.5.
            float damper = 1f - Mathf.Clamp(4f * percentComplete - 3f, 0f, 1f);
            // Random.value spans 0 to 1, so x and z fall between -1 and 1 before scaling by
            // magnitude.
            float x = Random.value * 2f - 1f;
            float z = Random.value * 2f - 1f;
            x *= magnitude * damper;
            z *= magnitude * damper;

            cameraTarget = new Vector3(x + originalCamPos.x, originalCamPos.y, z + originalCamPos.z);

            yield return null;
        }

        // Resets the stored magnitude so the next Shake starts fresh, and leaves the camera aimed
        // at the last unshaken follow point.
        previousMagnitude = 0f;
        shaking = false;
        cameraTarget = originalCamPos;
    }

    bool hitX, hitZ;
    float distanceToWall;

    void LateUpdate()
    {
        if (!survival)
        {
            RaycastHit hit;
            // In non-survival levels, casts 5 units from the camera toward -z. A hit nearer than
            // the size of a negative originalZOffset shortens zOffset to -distance, e.g.
            // originalZOffset -8 with a hit at 3 gives zOffset -3. Otherwise, or with no hit, the
            // original offset returns.
            if (Physics.Raycast(transform.position, -Vector3.forward, out hit, 5f))
            {
                float distance = hit.distance;
                if (distance < -originalZOffset)
                {
                    zOffset = -distance;
                }
                if (distance > -originalZOffset)
                {
                    zOffset = originalZOffset;
                }
            }
            else
            {
                zOffset = originalZOffset;
            }
        }

        if (survival && OnePlayer)
        {
            //SOUTH
            hitZ = false;
            RaycastHit hit1;
            var down = -Vector3.forward;
            Debug.DrawRay(p1.position, down * 50f, Color.black);
            // South check: a wall d units behind the player gives zOffset = 2.5 - d, e.g. d 4
            // gives -1.5. The north check below runs afterwards, so it wins when both walls are
            // close.
            if (Physics.Raycast(p1.position, down, out hit1, 15f, invisiblewallLayer))
            {
                distanceToWall = hit1.distance;
                if (distanceToWall < stopOffsetSouth)
                {
                    zOffset = -distanceToWall + 2.5f;
                    hitZ = true;
                }
                if (distanceToWall > stopOffsetSouth)
                {
                    zOffset = originalZOffset;
                }
            }
            //NORTH
            Debug.DrawRay(p1.position, Vector3.forward * 50f, Color.black); 
            RaycastHit hit2;
            // North check: a wall d units ahead gives zOffset = d - 10, e.g. d 6 gives -4.
            if (Physics.Raycast(p1.position, Vector3.forward, out hit2, 15f, invisiblewallLayer))
            {
                distanceToWall = hit2.distance;
                if (distanceToWall < stopOffsetNorth)
                {
                    hitZ = true;
                    zOffset = distanceToWall - 10f;
                }
                if (distanceToWall > stopOffsetNorth)
                {
                    zOffset = originalZOffset;
                }
            }
            // With neither wall inside its stop distance, including a distance exactly equal to
            // it, zOffset returns to the original.
            if (hitZ == false)
            {
                zOffset = originalZOffset;
            }
            //WEST
            hitX = false;
            Debug.DrawRay(p1.position, Vector3.left * 50f, Color.black);
            RaycastHit hit3;
            // West wall at d gives xOffset = stop - d, e.g. 12 - 5 = 7, shifting the camera toward
            // +x and away from the wall. The east check mirrors this with a negative offset and
            // overrides it if both hit.
            if (Physics.Raycast(p1.position, Vector3.left, out hit3, 15f, invisiblewallLayer))
            {
                distanceToWall = hit3.distance;
                if (distanceToWall < stopOffsetWestEast)
                {
                    xOffset = -distanceToWall + stopOffsetWestEast;
                    hitX = true;
                }
                if (distanceToWall > stopOffsetWestEast)
                {
                    xOffset = 0;
                }
            }
            //EAST
            Debug.DrawRay(p1.position, Vector3.right * 50f, Color.black);
            RaycastHit hit4;
            if (Physics.Raycast(p1.position, Vector3.right, out hit4, 15f, invisiblewallLayer))
            {
                distanceToWall = hit4.distance;
                if (distanceToWall < stopOffsetWestEast)
                {
                    hitX = true;
                    xOffset = distanceToWall - stopOffsetWestEast;
                }
                if (distanceToWall > stopOffsetWestEast)
                {
                    xOffset = 0;
                }
            }
            if (hitX == false)
            {
                xOffset = 0;
            }
        }

        if (shaking == false)
        {
            if (OnePlayer)
            {
                cameraTarget = new Vector3(target.position.x + xOffset, target.position.y + yOffset, target.position.z + zOffset);
            }
            if (!OnePlayer)
            {
                // Zoom grows only past the dead zone, e.g. dead zone 10 with players 16 apart
                // gives 6, which is then clamped into zoomRestrictions.
                distanceBetweenPlayers = Vector3.Distance(p1.position, p2.position);
                if (distanceBetweenPlayers <= zoomDeadZone)
                {
                    zoomDistance = 0;
                }
                else
                {
                    zoomDistance = distanceBetweenPlayers - zoomDeadZone;
                }

                zoomDistance = Mathf.Clamp(zoomDistance, zoomRestrictions.x, zoomRestrictions.y);

                Vector3 distance = p2.position - p1.position;

                // p1 plus half the vector to p2 is the midpoint between the players, plus the
                // offsets. Zoom is applied later in UpdatePosition, not here.
                cameraTarget = new Vector3(p1.position.x + xOffset + (distance.x * 0.5f), p1.position.y + yOffset, p1.position.z + (distance.z * 0.5f) + zOffset);
            }
        }

        // The lerp fraction scales with frame time, e.g. 1/60 s * 14 ≈ 0.23 of the remaining gap
        // closed this frame.
        UpdatePosition(Time.deltaTime * smoothDamping);

        if (test)
        {
            test = false;
            PlayShake();
        }
    }

    /// <summary>
    /// Single-player mode eases straight toward cameraTarget. Co-op mode eases toward cameraTarget
    /// pulled back along the camera's own forward axis by zoomDistance, so wider separation moves
    /// the camera farther back. Vector3.Lerp clamps t to 0..1, so large frame times snap rather
    /// than overshoot.
    /// </summary>
    void UpdatePosition(float time)
    {
        //PlayerCamera has only 1 target to smooth towards
        if (OnePlayer)
        {
            if (myTransform.position != target.position)
            {
                myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget, time);
            }
        }
        if (myTransform.position != cameraTarget && !OnePlayer)
        {
            myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget + -transform.forward * zoomDistance, time);
        }
    }
}
