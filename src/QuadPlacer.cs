/*
 * Runs an endless track of pooled pieces and keeps play near the world origin. Start makes two
 * inactive copies of each prefab in pieces, then activates two at x = 0 and x = 60. Once the
 * player reaches x >= 60 and the one-second cooldown has ended, Update shifts the camera, parallax
 * layers, active pieces, pooled objects and particles back by 60. It then recycles the oldest
 * piece and places a new one at x = 60. Distance is tracked as the total of all shifts plus the
 * player's current x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuadPlacer : MonoBehaviour {

	public List<GameObject> pieces = new List<GameObject>();
	private List<GameObject> piecePool = new List<GameObject>();

	private int pieceSpawnCount = 1;

	const float pieceStep = 60f;
	Vector3 piecePos;
	Quaternion pieceRot;
	bool moveCooldown = true;

	private List<int> currentPieceNumbers = new List<int>();
	private List<int> availablePieceNumbers = new List<int>();
	private Vector3 moveBackAmount = new Vector3(pieceStep, 0f, 0f);
	[HideInInspector]
	public float totalDistanceTravelled = 0f;
	private float previousDistanceTravelled = 0f;

	private GameObject player;
	private ObjectPool[] allPools;
	private ParticleSystem.Particle[] particles;

	private GameGUI gui;
    private ObjectPoolSerializable[] carpool;
    private SteamStatsAndAchievements m_StatsAndAchievements;

	// Use this for initialization
	private void Start () {
		player = GameObject.FindGameObjectWithTag("Player");

		piecePos = new Vector3(0f, 0f ,0f);
		pieceRot = Quaternion.Euler(0f, 90f, 0f);

		if(!gui) {
			gui = GameGUI.current;
		}

		allPools = FindObjectsOfType<ObjectPool>();
        carpool = ObjectPoolMulti.current.pools;

        int piecePoolCounter = 0;
		for (int i = 0; i < pieces.Count; i++) {
			// Counts j down from 1 to 0, so each prefab gets two copies, named with suffixes _1
			// and _0.
			for (int j=2; j-->0;) {
				GameObject s = Instantiate (pieces [i], piecePos, pieceRot) as GameObject;
				piecePool.Add (s);
				s.name = pieces [i].name + "_" + j;
				s.transform.parent = this.transform;
				s.SetActive (false);
				availablePieceNumbers.Add (piecePoolCounter);
				piecePoolCounter++;
			}
		}

		// The first piece goes at the origin without spawning its content. The second goes one
		// step ahead with content.
		PlaceQuad (piecePos, false);
		piecePos += new Vector3 (pieceStep, 0f, 0f);
		PlaceQuad (piecePos);

        // Holds off the first shift for a second after start.
        StartCoroutine(MoveCooldown());
	}

    private void OnEnable()
    {
        m_StatsAndAchievements = SteamStatsAndAchievements.instance;
        if (m_StatsAndAchievements)
        {
            m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameActive);
        }
        if (!m_StatsAndAchievements)
        {
            Debug.LogError("Steam stats and achievements object not found");
        }
    }

	// Update is called once per frame
	private void Update () {
		// Requires both pieces to be active so that RemoveQuad and PlaceQuad always swap exactly
		// one piece. piecePos stays at x = 60, so each new piece lands just ahead.
		if (player.transform.position.x - pieceStep >= 0 && currentPieceNumbers.Count == 2 && moveCooldown == false) {
			previousDistanceTravelled += pieceStep;
			StartCoroutine (MoveCooldown ());
			pieceSpawnCount++;
			MoveEverythingBack ();
			RemoveQuad ();
			PlaceQuad (piecePos);
		}

        // Reports distance in chunks of at least one unit. For example, with previous = 60, player
        // x = 5.5 and total = 64, the check is 65.5 >= 65, so 1.5 is added and total becomes 65.5.
        if (player.transform.position.x + previousDistanceTravelled >= totalDistanceTravelled + 1f)
        {
            if (m_StatsAndAchievements)
            {
                m_StatsAndAchievements.AddDistanceTraveled (previousDistanceTravelled + player.transform.position.x - totalDistanceTravelled);
            }
            totalDistanceTravelled = previousDistanceTravelled + player.transform.position.x;
        }
	}

	/// <summary>
	/// Places the quad.
	/// </summary>
	/// <param name="quadPos">Quad position.</param>
	/// <param name="spawnStuff">If set to <c>true</c> spawn stuff.</param>
	public void PlaceQuad (Vector3 quadPos, bool spawnStuff = true) {
		// Random.Range with int arguments excludes the upper bound, so this picks any free pool
		// index.
		int pieceChooser = availablePieceNumbers [UnityEngine.Random.Range (0, availablePieceNumbers.Count)];
		availablePieceNumbers.Remove (pieceChooser);
		currentPieceNumbers.Add (pieceChooser);
		piecePool [pieceChooser].SetActive (true);
		piecePool [pieceChooser].transform.position = quadPos;
		if (spawnStuff) {
			EndlessPiece ep = piecePool [pieceChooser].GetComponent<EndlessPiece> ();
			if (ep) {
				ep.SpawnAllStuff ();
			}
		}
	}

	//Removes the oldest quad and its spawned content
	public void RemoveQuad () {
        // Index 0 is the oldest piece because PlaceQuad appends and this method removes from the
        // front.
        var ep = piecePool[currentPieceNumbers[0]].GetComponent<EndlessPiece> ();
		if (ep) {
			ep.DeleteAllStuff ();
		}
		piecePool [currentPieceNumbers [0]].SetActive (false);
		availablePieceNumbers.Add (currentPieceNumbers [0]);
		currentPieceNumbers.RemoveAt (0);
	}

	private void MoveEverythingBack() {
		Camera.main.transform.position -= moveBackAmount;

		//move parralax back
		for (int i = 0; i < gui.pc.Length; i++) {
			gui.pc [i].transform.position -= moveBackAmount;
		}

		//Move all pieces back
		for (int i = 0; i < currentPieceNumbers.Count; i++) {
			piecePool [currentPieceNumbers [i]].transform.position -= moveBackAmount;
		}

		//Move all object pools back
		for (int i = 0; i < allPools.Length; i++) {
			for (int k = 0; k < allPools [i].objects.Count; k++) {
				if (allPools [i].objects [k].activeInHierarchy) {
					ParticleSystem ps = allPools [i].objects [k].GetComponent<ParticleSystem> ();
					if (ps) {
                        
						// Reuses one shared buffer and reallocates it only when a system's
						// maxParticles differs from the current length.
						if (particles == null || particles.Length != ps.maxParticles) {
							particles = new ParticleSystem.Particle[ps.maxParticles];
						}

						// Live particles are shifted one by one and written back, keeping them in
						// place relative to the moved scene.
						int numParticlesAlive = ps.GetParticles (particles);
						for (int p = 0; p < numParticlesAlive; p++) {
							particles [p].position -= moveBackAmount;
						}
						ps.SetParticles (particles, numParticlesAlive);
					} else {
                        // Caps the object's distance from the origin at 999 before the shift.
                        allPools[i].objects[k].transform.position = Vector3.ClampMagnitude(allPools[i].objects[k].transform.position, 999);
						allPools [i].objects [k].transform.position -= moveBackAmount;
					}
				}
			}
		}

		for (int i = 0; i < carpool.Length; i++) {
			for (int k = 0; k < carpool [i].objects.Length; k++) {
				// Uses activeSelf here, unlike the activeInHierarchy check on the other pools.
				if (carpool [i].objects [k].activeSelf) {
					carpool [i].objects [k].transform.position -= moveBackAmount;
				}
			}
		}
	}

	private IEnumerator MoveCooldown() {
		// Sets the flag at once, so Update cannot trigger a second shift within the same second.
		moveCooldown = true;
		yield return new WaitForSeconds (1f);
		moveCooldown = false;
	}
}
