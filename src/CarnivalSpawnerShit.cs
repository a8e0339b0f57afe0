/*
 * Runs a carnival set piece driven by levers that report through ToggleActive by name. The
 * generator lever powers the lights and starts a random shutdown timer, and the ferris wheel,
 * xenotwister and xenoblaster levers take effect only while it is on. The xenotwister's spin-up
 * and wind-down happen frame by frame in Update. Switching the generator off, by lever or by
 * timer, calls DisableAll, which resets every ride and forces the levers off.
 */
using UnityEngine;
using System.Collections;

public class CarnivalSpawnerShit : MonoBehaviour {

    public bool generatorOn;
    public bool ferriswheelOn;
    public bool xenotwisterOn;
    public bool xenoblasterOn;
    public GameObject generator;
    public GameObject ferriswheel;
    public GameObject xenotwister;
    public GameObject xenoblaster;
    public GameObject[] lights;
    PowerUpSystem powerUpSystem;
    bool cooling;
    public ParticleSystem[] fx;
    CarnivalLever[] levers = new CarnivalLever[4];
    public Transform spawnPoint;
    public Transform spawnPoint2;
    public Transform spawnPoint3;
    /// <summary>
    /// Seconds since the xenotwister last started or came to rest; both Update and the twister
    /// lever reset it.
    /// </summary>
    public float twisterTimer;

    AutoMoveAndRotate[] twisterRotators;
    collisionDamage _collisionDamage;

    void Start () {
        // Grab levers
        levers = GetComponentsInChildren<CarnivalLever>();

        powerUpSystem = PowerUpSystem.current;
        twisterRotators = xenotwister.GetComponentsInChildren<AutoMoveAndRotate>();
        _collisionDamage = xenotwister.GetComponentInChildren<collisionDamage>();
    }
	
	void Update () {

        // Xenotwister shit
        twisterTimer += Time.deltaTime;
        if (xenotwisterOn && twisterTimer < 20f) {
            foreach (AutoMoveAndRotate rotator in twisterRotators) {
                // Spin-up adds 10 degrees per second to the y rate every second, so a full 20
                // seconds adds 200; damage grows alongside it.
                rotator.rotateDegreesPerSecond.value.y += (Time.deltaTime * 10);
                _collisionDamage.damage += (Time.deltaTime * 2);
            }
        }
        else {
            foreach (AutoMoveAndRotate rotator in twisterRotators) {
                if (rotator.rotateDegreesPerSecond.value.y > 0) {
                    // Wind-down removes 30 per second, three times the spin-up rate, so an added
                    // 200 takes about 6.7 seconds to shed.
                    rotator.rotateDegreesPerSecond.value.y -= (Time.deltaTime * 30);
                    _collisionDamage.damage -= (Time.deltaTime * 2);
                }
                else {
                    // Once stopped, the rotators and damage are disabled and the timer is zeroed;
                    // while the twister stays off, this branch repeats every frame.
                    rotator.enabled = false;
                    twisterTimer = 0;
                    _collisionDamage.enabled = false;
                    _collisionDamage.damage = 0;
                }
            }
        }
    }

    public void ToggleActive (string leverName, bool active) {
        if (leverName == "generator") {
            generatorOn = active;
            generator.GetComponent<AudioSource>().enabled = active;
            generator.GetComponentInChildren<AutoMoveAndRotate>().enabled = active;
            
            if (generatorOn) {
                foreach (GameObject light in lights) {
                    light.gameObject.SetActive(true);
                }

                // Each time the generator is switched on a shutdown timer starts; switching it off
                // cancels it.
                StartCoroutine(GeneratorShutdown());
            }

            if (!generatorOn) {
                StopAllCoroutines();
                // DisableAll clears generatorOn again and forces every lever off, including the
                // generator's own.
                DisableAll();
            }
        }

        // Ride levers are ignored while the generator is off, so their flags and effects keep the
        // state DisableAll left.
        if (generatorOn) {
            if (leverName == "ferriswheel") {
                ferriswheelOn = active;
                ferriswheel.GetComponentInChildren<AutoMoveAndRotate>().enabled = active;
                if (active) {
                    ferriswheel.GetComponent<AudioSource>().Play();
                    // Switching the wheel on offers a power-up drop at each of the three spawn
                    // points.
                    powerUpSystem.CheckForDrop(spawnPoint, 1, true, true);
                    powerUpSystem.CheckForDrop(spawnPoint2, 1, true, true);
                    powerUpSystem.CheckForDrop(spawnPoint3, 1, true, true);
                }
                else {
                    ferriswheel.GetComponent<AudioSource>().Stop();
                }
            }

            if (leverName == "xenotwister") {
                xenotwisterOn = active;
                // Switching off leaves the rotators running and only disables damage, so Update
                // winds them down; the zeroed timer restarts the 20 second window.
                twisterTimer = 0;
                _collisionDamage.enabled = active;
                if (active) {
                    foreach (AutoMoveAndRotate rotator in twisterRotators) {
                        rotator.enabled = active;
                    }
                }
            }

            if (leverName == "xenoblaster") {
                xenoblasterOn = active;
                xenoblaster.GetComponentInChildren<xenoblasterDrop>().enabled = active;
            }
        }
        
    }

    IEnumerator GeneratorShutdown () {
        // The int overload of Random.Range excludes its upper bound, giving a whole number of
        // seconds from 40 to 59.
        yield return new WaitForSeconds(Random.Range(40, 60));
        ToggleActive("generator", false);
    }

    /// <summary>
    /// Public so it can be called outside the generator timer; it also forces every lever off, and
    /// each one that was on into a two second cooldown.
    /// </summary>
    public void DisableAll () {
        generatorOn = false;
        ferriswheelOn = false;
        ferriswheel.GetComponentInChildren<AutoMoveAndRotate>().enabled = false;
        ferriswheel.GetComponent<AudioSource>().Stop();
        xenotwisterOn = false;

        // Disabling the damage, as the twister's own lever does, leaves the rotators to wind down
        // in Update, which then disables them.
        xenotwister.GetComponentInChildren<collisionDamage>().enabled = false;

        foreach (GameObject light in lights) {
            light.gameObject.SetActive(false);
        }
        xenoblasterOn = false;
        xenoblaster.GetComponentInChildren<xenoblasterDrop>().enabled = false;

        foreach (CarnivalLever lever in levers) {
            bool wasActive = lever.active;
            lever.active = false;
            lever.mySpawner.leverOn = false;
            // Only a lever that was on turns back; one already off is not rotated again.
            if (wasActive) {
                lever.StartCoroutine("ToggleCooldown", 2f);
            }
        }
    }
}
