/*
 * Keeps a tomb rising from underground as a state machine driven by Update and two timing
 * coroutines. Start spawns the tomb five units below this transform and waits one second. The
 * respawn coroutine then sets RESPAWNING, and Update tweens the tomb up over a random time. The
 * rise coroutine then marks it RISEN, so Update enables its children and settles in ACTIVE. If the
 * tomb object is destroyed, Update starts the cycle again with a new one.
 */
using UnityEngine;
using System.Collections;

public class TombRaiser : MonoBehaviour {


    public GameObject tomb;

    public float minRiseTime;
    public float maxRiseTime;

    public bool faceEast;

    private GameObject instantiatedTomb;

    private int tombState = VOID_STATE;

    //Variables used in state
    private const int VOID_STATE = 999;
    private const int NOT_EXIST = 0;
    private const int RISING = 1;
    private const int RISEN = 2;
    private const int ACTIVE = 3;
    private const int RESPAWNING = 4;
    private const int WAITING_RESPAWN = 5;


    // Use this for initialization
    void Start () {
        instantiatedTomb = CreateTomb();
        waitRespawn(1);
    }
	
	// Update is called once per frame
	void Update () {

        // This runs every frame before the switch, so a destroyed tomb overrides whatever state
        // the coroutines left.
        if (instantiatedTomb == null)
            tombState = NOT_EXIST;

        switch(tombState) {
            case NOT_EXIST:
                // Stopping pending cooldowns keeps an old coroutine from advancing the new tomb's
                // state early.
                StopAllCoroutines();
                instantiatedTomb = CreateTomb();
                waitRespawn(1);
                break;
            case RISING:
                break;
            case RISEN:
                foreach (Transform child in instantiatedTomb.transform) {
                    child.gameObject.SetActive(true);
                }
                tombState = ACTIVE;
                break;
            case ACTIVE:
                break;
            case WAITING_RESPAWN:
                break;
            case RESPAWNING:
                // RaiseFromGround sets RISING in the same call, so the tween starts only once.
                RaiseFromGround();
                break;
            default:
                break;          
        }        
        
	}

    private GameObject CreateTomb() {
        
        Quaternion tombQuaternion = new Quaternion(transform.rotation.x, transform.rotation.y, transform.rotation.z, transform.rotation.w);
        Vector3 tombSpawnPosition = new Vector3(transform.position.x, transform.position.y - 5, transform.position.z);
        
        
        return Instantiate(tomb, tombSpawnPosition, tombQuaternion) as GameObject;

    }

    private void RaiseFromGround() {
        float time = Random.Range(minRiseTime, maxRiseTime);
        LeanTween.moveY(instantiatedTomb, transform.position.y, time);
        // The extra half second lets the tween finish before the children are enabled: a 2 second
        // rise marks RISEN at 2.5 seconds.
        waitForRise(time + .5f);
    }

    private void waitRespawn(float time) {
        tombState = WAITING_RESPAWN;
        StartCoroutine(respawnCooldown(time));
    }

    IEnumerator respawnCooldown(float time) {

        yield return new WaitForSeconds(time);

        // The state does not advance if the tomb was found missing meanwhile.
        if (tombState != NOT_EXIST) {
            tombState = RESPAWNING;
        }
    }

    private void waitForRise(float time) {
        tombState = RISING;
        StartCoroutine(riseCooldown(time));
    }

    IEnumerator riseCooldown(float time) {

        yield return new WaitForSeconds(time);

        if (tombState != NOT_EXIST) {
            tombState = RISEN;
        }
    }
}
