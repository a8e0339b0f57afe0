using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XInputDotNetPure;
using Prime31.SpriteManager;
using UnityEngine.UI;

/// <summary>
/// Runs survival waves: each portal banks points on a 30 s cycle and spends them on batches, while
/// portal count and health rise with time.
/// </summary>
[System.Serializable]
public class AlienshipSpawnerManager : MonoBehaviour
{
    AlienshipSpawner[] spawners;
    MobileSpawner ms;
    Text centerText;
    GameGUI gui;
    List<int> spawnerPoints = new List<int>();
    List<float> spawnerTimers = new List<float>();
    public float rechargeRate = 4f;
    public float coop_rechargeRate = 1f;
    public int startingPoints = 8;
    public int coop_startingPoints = 15;
    public int spawnpointsAdded = 4;
    public int coop_spawnpointsAdded = 7;

    private float timer;
    private float portalTimer;

    public int maxActivePortals = 2; // how many can be active at the same time?
    public int activePortals = 0;

    public EnemyIntroTimes[] enemyIntroTimes; // list all the enemies that can appear in this map and at what time they are allowed to begin spawning
    List<Enemy> currentEnemies = new List<Enemy>();

    public GameObject torchGUIPrefab;
    List<Image> torchImage = new List<Image>();
    List<Image> torchBackground = new List<Image>();
    List<ParticleSystem> torchParticle = new List<ParticleSystem>();

    float fullTorchIntensity; // light settings
    float fullTorchAngle = 70f;
    float originalParticleLifetime;


    int portalStartingHealth = 300;



    /// <summary>
    /// The 0.1 s delay lets the scene and MobileSpawner settle before the spawners are
    /// reconfigured.
    /// </summary>
    IEnumerator Start()
    {


        yield return new WaitForSeconds(0.1f);


        spawners = GameObject.FindObjectsOfType<AlienshipSpawner>();
        ms = MobileSpawner.current;


        // instead of just before, we wait to setup the spawners by at least one frame so any changes in the scene are made or wont conflict with wave loops
        if (ms)
        {
            ms.spawnForever = false;
            ms.spawnLoopAmount = 0;
        }
        else
        {
            Debug.Log("MS not found");
        }


        gui = GameGUI.current;
        GameObject torchGroup = gui.torchGroup;

        // More than one player controller switches to the co-op rates.
        if (gui.pc.Length > 1)
        {
            rechargeRate = coop_rechargeRate;
            startingPoints = coop_startingPoints;
            spawnpointsAdded = coop_spawnpointsAdded;
        }


        // Disable all spawners
        foreach (AlienshipSpawner s in spawners)
        {
            s.spawnLoopAmount = 0;
            s.spawnForever = false;
            s.enabled = false;
            s.gameObject.SetActive(false);
            // Every portal starts disabled so that enablePortal can switch on exactly one of them.
            s.portalEnabled = false;
        }


        // enable random spawner
        enablePortal();

        // Allow the enemy types to spawn by the time specified
        foreach(EnemyIntroTimes eit in enemyIntroTimes)
        {
            StartCoroutine(IntroEnemies(eit)); // we call a new coroutine here "IntroEnemies" that will add the new enemy type to the list BACK IN our main loop below.
        }


        // Set startingPoints, setup text stuff, start coroutines
        for (int i = 0; i < spawners.Length; i++)
        {
            spawnerPoints.Add(startingPoints);
            spawnerTimers.Add(spawners[i].timerStartValue);

            StartCoroutine(SpawnPointIncreaser(i));
            StartCoroutine(SpawnStuff(i));
        }
    }

    /// <summary>
    /// Every 30 s adds points to one portal, 1.5x when its torch is off, e.g. 4 gives 6. It then
    /// restarts itself as a new coroutine.
    /// </summary>
    IEnumerator SpawnPointIncreaser(int spawnerNumber)
    {
        timer = 30f;


        float timeToContinue = Time.time + timer;

        // Only spawner 0 bumps the shared increment, so it rises once per cycle after minutes 3, 6
        // and 9, not once per portal.
        if ( spawnerNumber == 0 )
        {
            if ( Time.timeSinceLevelLoad / 60 > 3f )
                spawnpointsAdded++;
            if ( Time.timeSinceLevelLoad / 60 > 6f )
                spawnpointsAdded++;
            if ( Time.timeSinceLevelLoad / 60 > 9f ) // there seems to be a problem if we use startingPoints and add to it..gets exponential really fast
                spawnpointsAdded++;
        }

        yield return null; // wait a frame to calculate amount of spawnpoints added as the wave goes on
        
        // wait for our timer to reach final value
        while (Time.time <= timeToContinue)
        {
            yield return null;
        }

        if (spawners[spawnerNumber].torchOff)
        {
            spawnerPoints[spawnerNumber] += Mathf.RoundToInt(spawnpointsAdded * 1.5f);
        }
        else
        {
            spawnerPoints[spawnerNumber] += spawnpointsAdded;
        }

        timer = 0;

        yield return null;
        StartCoroutine(SpawnPointIncreaser(spawnerNumber));
    }


    /// <summary>
    /// Spends the bank in batches of roughly a tenth to a third of it, at least 1. It relaunches
    /// after the bank runs dry, and while enemy types are still locked it keeps the bank and waits.
    /// </summary>
    IEnumerator SpawnStuff(int spawnerNumber)
    {
        while (spawnerPoints[spawnerNumber] > 0 && currentEnemies.Count > 0) // aslong as there are points in our bank and enemy types to spend them on, keep going. we only check it here to make it more readable, but last batch would actually be below 0
        {
            List<Enemy> currentBatch = new List<Enemy>(); // enemies to be spawned at once
            // Integer division with an exclusive max, e.g. a bank of 30 gives 3..9; for banks
            // below 6 the clamp to 1 takes over.
            int currentBatchSize = Random.Range(spawnerPoints[spawnerNumber] / 10, (spawnerPoints[spawnerNumber] / 3)); // up to 1/3 of the banked spawnpoints
            currentBatchSize = Mathf.Clamp(currentBatchSize, 1, spawnerPoints[spawnerNumber]);
            spawnerPoints[spawnerNumber] -= currentBatchSize; // remove those points from the bank

            
            // Pick Enemies into currentBatch as long as we have unclaimed points in our bank
            while (currentBatchSize > 0 && currentEnemies.Count > 0)
            {
                // Quick fix for mammoths
                if (Random.Range(0, 4) == 0)
                {
                    currentBatch.Add(currentEnemies[0]);
                }
                else
                {
                    currentBatch.Add(currentEnemies[Random.Range(0, currentEnemies.Count)]);
                }
                
                // Enemy costs can overshoot, so the batch may spend more points than it removed
                // from the bank.
                currentBatchSize -= currentBatch[currentBatch.Count - 1].spawnPoints;
            }
               
            
            // Spawn one guy every X seconds until there are no guys left in the batch
            while (currentBatch.Count > 0)
            {
                // The delay is the front enemy's cost divided by the enemies left, so spawns speed
                // up as the batch shrinks.
                float waitTime = (float)currentBatch[0].spawnPoints / (float)currentBatch.Count;

                yield return new WaitForSeconds(waitTime);

                // Enemies are removed only while the portal is enabled; otherwise this loop keeps
                // waiting until it is re-enabled.
                if ((currentBatch.Count > 0) && spawners[spawnerNumber].portalEnabled)
                {
                    spawners[spawnerNumber].enabled = true;
                    spawners[spawnerNumber].SurvivalSpawn(currentBatch[0]);
                    currentBatch.RemoveAt(0);
                }
            }
            
            // Wait for a delay until the next spawns
            if(Time.timeSinceLevelLoad / 60f > 3f)
            {
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
        }


        yield return new WaitForSeconds(1f);
        StartCoroutine(SpawnStuff(spawnerNumber));
    }


    // Simple text-alert of what wave it is
    IEnumerator WaveText()
    {
        gui.waveText.CrossFadeAlpha(1f, 0f, false);
        gui.waveText.CrossFadeAlpha(0f, 4f, false);
        yield return new WaitForSeconds(4.5f);
        gui.waveText.text = string.Empty;
    }


    IEnumerator IntroEnemies(EnemyIntroTimes eit)
    {
        // Unlocks one enemy type after its delay in minutes; the order of unlocking sets which
        // type is currentEnemies[0].
        yield return new WaitForSeconds(eit.minute * 60f); // wait for the time we've setup for this type of spawn
        currentEnemies.Add(eit.enemyPrefab);
        Debug.Log("Added " + eit.enemyPrefab.name + " to spawning list. Minutes since loaded: " + Time.timeSinceLevelLoad / 60f);
    }

    
    /// <summary>
    /// Opens the portal at a random index from 0 to 6 if that one is closed; indices past the array
    /// or an open portal mean no change this call.
    /// </summary>
    void enablePortal()
    {
        int randomSpawn = Random.Range(0, 7);
        for (int i = 0; i < spawners.Length; i++)
        {
            if (i == randomSpawn && !spawners[i].portalEnabled)
            {
                spawners[i].gameObject.SetActive(true);
                spawners[i].portalEnabled = true;
                spawners[i].enabled = true;
                spawners[i].GetComponent<Entity>().health = portalStartingHealth;
                
                spawners[i].GetComponent<AudioSource>().Play();
                activePortals++;
                break;
            }
        }
    }

    public void disablePortal()
    {
        StartCoroutine(disablePort());
    }

    IEnumerator disablePort()
    {
        // The count drops 10 s plus the current maximum after the call, which delays the next
        // portal opening.
        int wait = 10 + maxActivePortals;
        yield return new WaitForSeconds(wait);
        activePortals--;
    }


    private void Update()
    {
        if (!ms) // Dont start updates as long as MS isnt set up
            return;


        timer -= Time.deltaTime;
        portalTimer += Time.deltaTime;

        // Each step requires the previous maximum, so the thresholds apply in order: 3 portals
        // after 1 minute, then 4, 5 and 6, each with more health.
        if (Time.timeSinceLevelLoad / 60f > 1f && maxActivePortals == 2)
        {
            maxActivePortals++;
            portalStartingHealth = 350;
        }
        if (Time.timeSinceLevelLoad / 60f > 2f && maxActivePortals == 3)
        {
            maxActivePortals++;
            portalStartingHealth = 400;
        }
        if (Time.timeSinceLevelLoad / 60f > 7f && maxActivePortals == 4)
        {
            maxActivePortals++;
            portalStartingHealth = 450;
        }
        if (Time.timeSinceLevelLoad / 60f > 10f && maxActivePortals == 5)
        {
            maxActivePortals++;
            portalStartingHealth = 500;
        }

        // Called every frame, so random attempts continue until enablePortal hits a closed portal.
        if (activePortals < maxActivePortals)
        {
            enablePortal();
        }
    }
}
