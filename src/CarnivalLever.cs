/*
 * Lever that players hold to toggle a carnival ride spawner. Standing in the trigger keeps a short
 * countdown alive, and 1.5 seconds of accumulated standing flips the lever. A flip informs the
 * scene's CarnivalSpawnerShit and the linked CarnivalSpawner, tilts the handle and starts a 3
 * second cooldown. Levers not named generator react only while the generator is on, and player
 * presence is mirrored into the linked spawner's flags and shown with a canvas.
 */
using System.Collections;
using UnityEngine;

public class CarnivalLever : MonoBehaviour {

    private bool playerOnLever = false;
    private bool twoPlayersOnLever = false;
    /// <summary>
    /// Refreshed to 0.5 by OnTriggerStay; once it falls under 0.1 the presence flags clear, so the
    /// lever counts as empty about 0.4 s after the last stay call.
    /// </summary>
    private float timer = 0;
    public float activateTimer;
    public bool active;
    public string leverName = "";
    public CarnivalSpawner mySpawner;
    public GameObject myCanvas;

    public GameObject leverToggle;

    private bool toggleCooldown = false;

    private CarnivalSpawnerShit spawner;

    // Use this for initialization
    void Start()
    {
        spawner = FindObjectOfType<CarnivalSpawnerShit>();
    }
	
	// Update is called once per frame
	void Update () {
		if (!toggleCooldown)
		{
		    // The flip is checked before the timers advance, so it happens on the frame after
		    // activateTimer reaches 1.5.
		    if (activateTimer >= 1.5f) {

		        active = !active;
		        activateTimer = 0;
                StartCoroutine(ToggleCooldown(3));
		        spawner.ToggleActive(leverName, active);
		        mySpawner.leverOn = active;
            }

            if (timer > 0)
            {
                timer -= Time.deltaTime;
                // activateTimer grows only while timer is above zero, i.e. while a player has
                // stayed recently; at 60 fps that takes about 90 frames.
                activateTimer += Time.deltaTime;
            }
            if (timer < .1f)
            {
                playerOnLever = false;
                twoPlayersOnLever = false;
                mySpawner.playerOnLever = false;
                mySpawner.twoPlayersOnLever = false;
                myCanvas.SetActive(false);
            }
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (leverName == "generator" || spawner.generatorOn)
        {
            if (col.tag == "Player")
            {
                // A second player entering only sets the two-player flag; the canvas and
                // activateTimer are left as they are.
                if (playerOnLever)
                {
                    twoPlayersOnLever = true;
                    mySpawner.twoPlayersOnLever = true;
                }
                else
                {
                    playerOnLever = true;
                    mySpawner.playerOnLever = true;
                    myCanvas.SetActive(true);
                    activateTimer = 0;
                }
            }
        }
       
    }

    void OnTriggerStay(Collider col)
    {
        // Gated as OnTriggerEnter is, so a ride lever cannot be pulled while the generator is off.
        if (col.tag == "Player" && (leverName == "generator" || spawner.generatorOn))
        {
            timer = .5f;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            // With two on the lever, one leaving drops it to one player; otherwise the lever is
            // empty.
            if (twoPlayersOnLever)
            {
                twoPlayersOnLever = false;
                mySpawner.twoPlayersOnLever = false;
            }
            else
            {
                playerOnLever = false;
                mySpawner.playerOnLever = false;
                myCanvas.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Tilts the handle 30 degrees toward its new state, clears all presence state and
    /// activateTimer, and holds toggleCooldown for the given seconds, during which Update does
    /// nothing.
    /// </summary>
    public IEnumerator ToggleCooldown(float seconds)
    {
        if (active) {
            leverToggle.GetComponent<Transform>().Rotate(-30, 0, 0);
			Debug.Log("active");
		} else {
            leverToggle.GetComponent<Transform>().Rotate(30, 0, 0);
            Debug.Log("inactive");
        }
        toggleCooldown = true;
        myCanvas.SetActive(false);
        twoPlayersOnLever = false;
        mySpawner.twoPlayersOnLever = false;
        playerOnLever = false;
        mySpawner.playerOnLever = false;
        activateTimer = 0;
        yield return new WaitForSeconds(seconds);
        toggleCooldown = false;
    }
}
