/*
 * Runs a one-shot implosion each time the object is enabled. A frame later it finds enemy
 * colliders within explosionRadius and tweens each distinct rigidbody toward a random point near
 * the grenade. It shakes the camera harder the more enemies it pulls, and may slow time based on
 * kills counted so far. Separately, each trigger contact goes through HitEntity, which deals
 * random damage once per resolved target, counts enemy kills and awards score, and spawns pooled
 * blood mist. The light fades from 5 to 0 over the first second after enabling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
	
public class ImplosionGrenade : MonoBehaviour {

	private GameCamera cam;
	private Transform myTransform;
	private int hitEnemyAmount;
	public bool player1;
	public GameObject bloodmist;
	[HideInInspector]
	public ObjectPool bloodmistPool;
	public float explosionForce = 4f;
	public float baseShakeForce = 0.5f;
	public bool shakeOn = true;
	private float distance;
	public bool moveCars;
	public float slowMoBaseTime = 0.5f;
	public float maxSmowMoTime = 1f;
	public bool enableSlowMo;
	public float explosionRadius = 5f;
	public float minDamage = 60f;
	public float maxDamage = 120f;
	public int maxAffectedEnemies = 12;
	private List<Transform> previousTargets = new List<Transform>();
	public LayerMask mask;
	public float upwardsModifier = 20f;
	public float inwardsModifier = 1f;
	public int slowMoTriggerTreshold = 2;
	private Light impLight;
	private Collider coll;
	public AudioClip[] wooshClips;
	private AudioSource audioSource;
	public bool giveScore = true;
	/// <summary>
	/// Time of the latest enable, the start point of the light fade in Update.
	/// </summary>
	private float enableTime;

	// Use this for initialization
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		myTransform = transform;
		cam = Camera.main.gameObject.GetComponent<GameCamera>();
		bloodmistPool = FindObjectOfType<ObjectPoolList>().bloodMistPool;
		impLight = GetComponent<Light>();
		coll = GetComponent<Collider>();
	}

	void OnEnable()
	{
		enableTime = Time.time;
		GetComponent<Light>().intensity = 5;
		StartCoroutine(StartExplosion());
	}

	IEnumerator StartExplosion()
	{

		// On the first enable OnEnable runs before Start, so waiting a frame lets Start assign
		// myTransform and cam before they are used.
		yield return null;

		float shakeForce = baseShakeForce;


		Collider[] allHitColls = Physics.OverlapSphere(myTransform.position, explosionRadius, mask.value);

		List<Rigidbody> rigidbodies = new List<Rigidbody>();

		int i = 0;

		foreach (var hitCol in allHitColls)
		{
			var closestPoint = hitCol.ClosestPointOnBounds(myTransform.position);

			distance = Vector3.Distance(closestPoint, myTransform.position);
						
			// Takes only enemies with a rigidbody, once per rigidbody so several colliders on one
			// body pull it once, and never the grenade's own collider.
			if (hitCol.GetComponent<Enemy>() && hitCol.attachedRigidbody != null && !rigidbodies.Contains(hitCol.attachedRigidbody) && hitCol != coll)
			{

				rigidbodies.Add(hitCol.attachedRigidbody);

				// Integer Random.Range excludes its maximum, so the X and Z offsets are whole
				// numbers from -2 to 1.
				var rand = new Vector3(transform.position.x + Random.Range(-2, 2), transform.position.y, transform.position.z + Random.Range(-2, 2));

				LeanTween.move(hitCol.gameObject, rand, 1f).setEase(LeanTweenType.easeInOutQuad);

				// Each pulled enemy adds 0.1, so pulling 12 gives 0.5 + 1.2 = 1.7, which the clamp
				// below cuts to 1.5.
				shakeForce += 0.1f;
				i++;
				// The count is checked after incrementing, so a maxAffectedEnemies of 0 is never
				// matched and sets no cap.
				if (i == maxAffectedEnemies)
					break;
			}

		}

		shakeForce = Mathf.Clamp(shakeForce, 0, 1.5f);
		if (shakeOn)
			StartCoroutine(cam.Shake(0.4f, shakeForce));

		// Needs more kills than the threshold, so 3 with the default of 2.
		if (hitEnemyAmount > slowMoTriggerTreshold && enableSlowMo)
		{
			Time.timeScale = 0.3f;
			Time.fixedDeltaTime = 0.005f;
			// With 3 kills this gives 0.5 + 0.3 = 0.8, capped at maxSmowMoTime; WaitForSeconds
			// counts scaled time, so at 0.3 the real pause is longer.
			float slowMo = Mathf.Clamp(slowMoBaseTime + 0.1f * hitEnemyAmount, 0, maxSmowMoTime);
			yield return new WaitForSeconds(slowMo);
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.01f;
			hitEnemyAmount = 0;
		}

	}

	void OnTriggerEnter(Collider col)
	{
		// Stores this contact's distance so HitEntity's gib check can read it.
		distance = Vector3.Distance(col.ClosestPointOnBounds(transform.position), transform.position);
		HitEntity(col.transform);
	}

	void Update()
	{
		// Lerp clamps its factor to 0..1, so intensity falls linearly from 5 to 0 one second after
		// enabling and then stays at 0.
		impLight.intensity = Mathf.Lerp(5, 0, Time.time - enableTime);
	}

	void HitEntity(Transform hitTransform)
	{
		Entity entity = hitTransform.GetComponent<Entity>();
		// Climbs parents until an Entity is found or the root is reached, leaving hitTransform on
		// that object.
		while (entity == null && hitTransform.parent)
		{
			hitTransform = hitTransform.parent;
			entity = hitTransform.GetComponent<Entity>();
		}
		// Each resolved transform is handled once while this component exists, so other colliders
		// of the same entity are ignored.
		foreach (var t in previousTargets)
		{
			if (hitTransform == t)
				return;
		}
		previousTargets.Add(hitTransform);
		Enemy enemy = hitTransform.GetComponent<Enemy>();
		if (entity && !entity.dead)
		{
			// Players take no damage from the grenade.
			if (!hitTransform.GetComponent<Player>())
			{
				entity.TakeDamage(UnityEngine.Random.Range(minDamage, maxDamage), 1.5f, name,true);
				audioSource.PlayOneShot(wooshClips[Random.Range(0, wooshClips.Length)]);
				// The entity was alive before this hit, so this counts only kills made by this
				// grenade.
				if (enemy && entity.dead)
				{
					hitEnemyAmount++;

					if (giveScore)
						entity.updateScore(player1, 1f, false);

				}
			}
		}

		if (enemy)
		{
			Vector3 pos = entity.transform.position + Vector3.up;
			GameObject bl = bloodmistPool.GetNextObject();
			bl.transform.position = pos;
			bl.transform.rotation = entity.transform.rotation;
			bl.SetActive(true);
			bl.GetComponent<ParticleSystem>().Play();

            DeathGibs deathGibs = hitTransform.GetComponent<DeathGibs>();
            if (enemy.dead && deathGibs != null)
			{
				// distance is this target's, set as it entered the trigger.
				if (distance < 2)
				{
					StartCoroutine(deathGibs.ExplosionGibs());
				}
			}
		}
	}
}
