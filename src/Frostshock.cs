/*
 * Pulses an expanding freezing shock. While the particles play, the sphere trigger grows at 7.5
 * units a second up to about 6.5. Each time they stop, ReShock resets the radius to 0.5 and
 * replays them after 2 s; after two replays the object is destroyed. An entering collider that
 * carries an Enemy gets a random frost rock parented to it and its Freeze coroutine started.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class Frostshock : MonoBehaviour
{
	public float radius = 6.5f;
	private SphereCollider saatana;
	public List<GameObject> spawnedRocks = new List<GameObject>();
	private int rng;
	private int i;
	public GameObject[] frostrocks;
	private ParticleSystem ps;
	private AudioSource audioSource;
    public ParticleCollisionEvent[] colEvents;
    private bool stopped;
    private Transform prevTarget;
	
    // Use this for initialization
    void Start ()
    {
	saatana = GetComponent<Collider>() as SphereCollider;
	ps = GetComponent<ParticleSystem>();
	audioSource = GetComponent<AudioSource>();
	
    }
    // Update is called once per frame
    void Update()
    {
        if(ps.isPlaying && saatana.radius <= 6.5f)
        {
            saatana.radius += Time.deltaTime * 7.5f;
        }

        if (ps.isStopped)
        {
        	if(i < 2 && !stopped)
            {
                // Set first, so the 2 s wait doesn't start another ReShock every frame.
                stopped = true;
            	StartCoroutine("ReShock");
            }

            if(i >= 2)
            {
	            Destroy(gameObject,1);
	        }
        }
    }

    IEnumerator ReShock()
    {
		saatana.radius = 0.5f;
		yield return new WaitForSeconds(2.0f);
		i++;
		ps.Play(true);
		audioSource.Play();
        stopped = false;
    }

    void OnTriggerEnter(Collider col)
    {

        Enemy enemy = col.GetComponent<Enemy>();

        if(enemy)
        {
            rng = UnityEngine.Random.Range(0,frostrocks.Length);
            spawnedRocks.Add(Instantiate(frostrocks[rng], col.transform.position, frostrocks[rng].transform.rotation) as GameObject);
            enemy.StartCoroutine("Freeze");
            spawnedRocks[spawnedRocks.Count - 1].transform.SetParent(col.transform);
            enemy.frostRock = spawnedRocks[spawnedRocks.Count - 1];
            
        }
    }
    
    public IEnumerator FragmentRocks()
    {
        // Each spawned rock is told to explode 4.9 s after this starts, then the shock object is
        // destroyed.
        yield return new WaitForSeconds(4.9f);

        foreach (GameObject go in spawnedRocks)
        {
            go.SendMessage("Explode");
        }
        Destroy(gameObject);
    
    }
}
