/*
 * Runs one player character: it registers itself in static player lists, keeps its health bar,
 * powerup panel and dash-slot icons in step with its state, and handles death, respawn and timed
 * powerups. Damage comes in through TakeDamage, and a lethal hit reaches Die, which either starts
 * a co-op respawn countdown or runs DeathEvent to end the run or reload a checkpoint. Update ticks
 * the dash cooldowns, watches the respawn countdown and drives a queue of powerup names, where
 * only the head of the queue is ever active. The immortal and dead flags are shared by death,
 * revival and the shield powerup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Audio;



public class Player : Entity
{
    public AudioClip[] dashClips;

    public AudioClip[] chargeClips;

    private Animator animator;

    private InGameMenu menu;

    private int deadHash;

    public PlayerController pc;

    private SaveManager saveMan;

    /// <summary>
    /// Filled in Awake and emptied in OnDestroy, so both lists hold only live players, in the order
    /// they woke.
    /// </summary>
    public static List<GameObject> players = new List<GameObject>();

    public static List<Player> playerScripts = new List<Player>();

    public bool Player1 = true;

	public bool canBleed = true;

	//Powerups
	public bool laserGun;

	public bool bulletUpgrade;
	public float bulletDuration;
	public float bulletTimer;

	public bool weaponUpgrade;

	public bool cyclone;
	public float cycloneDuration;
	public float cycloneTimer;
	public GameObject cycloneObj;

	public bool shield;
	public float shieldDuration;
	public float shieldTimer;
	public GameObject shieldObj;

	public bool frostshock;
	public float frostshockDuration;
	public float frostshockTimer;
	public GameObject frostshockObj;

	public bool kunaishield;
	public float kunaishieldDuration;
	public float kunaishieldTimer;
	public GameObject kunaishieldObj;

	/// <summary>
	/// While set, TakeDamage still passes damage to the base class but skips the HUD update, the
	/// slowdown and the blood.
	/// </summary>
	[HideInInspector]
	public bool dashImmortal;

	public float weaponPowerUpDuration;
	public float weaponPowerUpTimer;

	MobileSpawner mobileSpawner;

	//How much bonus will the powerup do
	[HideInInspector]
    public float damageMulti = 1;
	[HideInInspector]
	public float runMulti = 1;
	[HideInInspector]
	public float reloadMulti = 1;
	[HideInInspector]
	public float powerUpMulti = 1;
	[HideInInspector]
	public float grenadeMulti = 1;

	//List for powerups (the powerup is added to the end of the list and used from the first one)
	public List<string> powerUps;

	private ObjectPool playerBloodPool;

    public GameObject respawnTimer;
    public GameObject respawnEffect;
    bool respawning;

    public GameObject playerGUIPrefab;

    public Powerup_GUI powerupGUI;

    // Killstreaks and rewards
    [HideInInspector]
    public int[] killstreaks = new int[5];

    //Stamina
    private bool[] staminaCooldownP1 = { true, true, true };
    /// <summary>
    /// One flag per dash slot, true when the slot is ready; each player instance ticks only the set
    /// matching its Player1 flag.
    /// </summary>
    private bool[] staminaCooldownP2 = { true, true, true };
    public float staminaCooldowntime = 5f;

    /// <summary>
    /// Seconds left on each slot's cooldown, counted down from staminaCooldowntime.
    /// </summary>
    float[] staminaCurrentCooldownP1 = new float[3];
    float[] staminaCurrentCooldownP2 = new float[3];

    /// <summary>
    /// The name of who damaged you last. 
    /// </summary>
    [HideInInspector]
    public string lastAttacker;

    private CharacterController _characterController;

    private RespawnText _respawnText;

    public AudioMixerSnapshot deathAudioSnapshot;

    public AudioMixerSnapshot defaultAudioSnapshot;

    public AudioMixerSnapshot pausedAudioSnapshot;

    /// <summary>
    /// Registration happens in Awake rather than Start so other scripts' Start methods already find
    /// this player in the lists.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        players.Add(gameObject);
        playerScripts.Add(this);
        _characterController = GetComponent<CharacterController>();
    }

    // Use this for initialization
    void Start()
    {
        playerBloodPool = ObjectPoolList.current.playerBloodPool;

        deadHash = Animator.StringToHash("Dead");

        animator = GetComponentInChildren<Animator>();

        gui = GameGUI.current;

        menu = GameObject.FindGameObjectWithTag("GUI").GetComponent<InGameMenu>();

        pc = GetComponent<PlayerController>();

        mobileSpawner = MobileSpawner.current;

		saveMan = FindObjectOfType<SaveManager>();

		// Player1 picks which of the two health bars this instance drives; the same pair of checks
		// recurs wherever health changes.
		if (Player1)
		{
			gui.SetHealthInfo(health);
		}
		if (!Player1)
		{ 
			gui.SetHealthInfo2(health);
		}

        // Each player gets its own powerup panel under the shared GUI parent, wired back to this
        // player and its controller.
        GameObject gui_ = Instantiate(playerGUIPrefab);
        gui_.transform.SetParent(gui.playerGUIParent.transform, false);

        powerupGUI = gui_.GetComponent<Powerup_GUI>();

        powerupGUI.player = this;
        powerupGUI.pc = pc;

        powerupGUI.player1 = Player1;

        // Resets the mixer to the default snapshot so a new scene does not keep the death
        // snapshot.
        defaultAudioSnapshot.TransitionTo(0f);

    }

    public override void TakeDamage(float damage, float time = 0.2f, string attackerName = "", bool bleed = true)
    {
        // The attacker is recorded only while alive, so the killer's name survives later hits on
        // the corpse; a hit with no name records "unknown".
        if (attackerName != string.Empty && !dead)
        {
            lastAttacker = attackerName;
        }
        else if (!dead)
        {
            lastAttacker = "unknown";
        }
        // Health is changed before the HUD is refreshed, so the bar shows the health after the
        // hit.
        base.TakeDamage(damage);
        // The null check lets a hit that arrives before Start has set gui skip the HUD work.
        if (gui != null && !dashImmortal)
        {
			if (Player1)
			{
				gui.SetHealthInfo(health);
			}
			if (!Player1)
			{
				gui.SetHealthInfo2(health);
			}
			StartCoroutine(pc.SlowPlayer());
            if (canBleed)
            {
                // Blood comes from a pool, placed one unit above the feet, and only when the
                // player can bleed and is not immortal.
                if (!immortal)
                {
                    GameObject obj = playerBloodPool.GetNextObject();
                    obj.transform.position = transform.position + Vector3.up;
                    // The blood takes the player's yaw.
                    obj.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    obj.SetActive(true);
                }
            }

        }
    }

    public override void HealDamage(float damage)
    {
        base.HealDamage(damage);
        if (gui != null)
        {
			if (Player1)
			{
				gui.SetHealthInfo(health);
			}
			if (!Player1)
			{
				gui.SetHealthInfo2(health);
			}
		}
    }

    public override void Die()
    {
        // Returning here keeps a second lethal hit, or one during a shield or revive grace period,
        // from replaying death; immortal is set so later hits are ignored until revival.
        if (dead || immortal)
        {
            return;
        }
        if (!dead)
        {
            dead = true;
            immortal = true;
        }
        if (deathSounds.Length > 0)
        {
            int randomDeath = Random.Range(0, deathSounds.Length);
            audioSource.clip = deathSounds[randomDeath];
            audioSource.Play();
            Debug.Log(name + " played death sound " + randomDeath);
        }

        Debug.Log("You were killed by " + lastAttacker);
		// In co-op this player is already marked dead, so the run ends only when the other player
		// is also down; for example, player 2 dying while player 1 waits on a respawn timer goes
		// to DeathEvent.
		if(Settings.singleplayerMode)
		{
			StartCoroutine(DeathEvent());
		}
		else if(gui.pc[0].player.dead && gui.pc[1].player.dead)
        {
			StartCoroutine(DeathEvent());
		}
        else
        {
            // Only one player is down, so it plays the death animation and waits on a respawn
            // countdown instead of ending the run.
            animator.SetBool(deadHash, true);
            StartRespawn();

        }
    }



    public IEnumerator DeathEvent()
    {
        animator.SetBool(deadHash, true);
        // The tweens ignore time scale, so the desaturation from 0.8 to 0.1 over one second runs
        // even if time is paused.
        ColorCorrectionCurves colorCorrection = Camera.main.GetComponent<ColorCorrectionCurves>();
        LeanTween.value(gameObject, 0.8f, 0.1f, 1).setIgnoreTimeScale(true)
            .setOnUpdate((float val) => {colorCorrection.saturation = val;} );

        deathAudioSnapshot.TransitionTo(0.5f);



        // After 3.5 seconds time scale is forced back to 1 and the menu backdrop fades from clear
        // to 70% black over two seconds.
        yield return new WaitForSeconds(3.5f);
        Time.timeScale = 1;
        menu.Buttons[0].SetActive(true);
        RawImage image = (RawImage)menu.Buttons[0].GetComponent(typeof(RawImage));
        Color darkBg = new Color(0,0,0,0.7f);

        LeanTween.value(gameObject, Color.clear, darkBg, 2f).setIgnoreTimeScale(true)
            .setOnUpdate((Color val) => { image.color = val; });

        yield return new WaitForSeconds(2.5f);

        // Any start type other than CHECKPOINT ends the run through the survival results screen;
        // CHECKPOINT reloads the last save and revives in place.
        if (FindObjectOfType<PlayerStartingPosition>().currentType != PlayerStartingPosition.StartType.CHECKPOINT)
        {
            Debug.Log("Deathevent.menu");
            menu.SurvivalComplete(lastAttacker);
        }
        else
        {
            // Checkpoint revival clears zombies, restores the save, heals and revives, then fades
            // the backdrop out; immortal stays set from Die until the fade is done.
            mobileSpawner.DespawnAllZombies();
            animator.SetBool(deadHash, false);
            saveMan.Load();
            HealDamage(100f);
            dead = false;
            LeanTween.value(gameObject, Color.black, Color.clear, 1f).setIgnoreTimeScale(true)
            .setOnUpdate((Color val) => { image.color = val; });
            //Quite a mess but we need to wait so that the gui is faded back in
            yield return new WaitForSeconds(3);
            // The overlay is hidden only after the 3-second wait, once the one-second fade back to
            // clear has finished.
            menu.Buttons[0].SetActive(false);
            immortal = false;

            gui.resetScoreAtCheckpoint();

            defaultAudioSnapshot.TransitionTo(0f);
        }
    }

    void Update()
    {
        StaminaCooldowns();

        // When the countdown shown by the respawn text drops under 0.1 the revive coroutine is
        // started.
        if(_respawnText)
        {
            if (_respawnText.timer < 0.1f)
            {
                StartCoroutine(Revive());
            }
        }

        // Each frame the head of the queue is started if its flag is off, then its timer is
        // ticked; for example, with shield then bullet queued, the shield runs for shieldDuration,
        // is removed, and the next frame starts the bullet upgrade.
        if(powerUps.Count != 0)
        {
			if(powerUps[0] == "powerup_bullet")
			{
				if(!bulletUpgrade)
				{
					StartPowerUp();
				}
			}

			if (powerUps[0] == "powerup_cyclone")
			{
				if (!cyclone)
				{
					StartPowerUp();
				}
			}

			if (powerUps[0] == "powerup_shield")
			{
				if (!shield)
				{
					    StartPowerUp();
				}
			}

			if (powerUps[0] == "powerup_kunaishield")
			{
				if (!kunaishield)
				{
					StartPowerUp();
				}
			}

			if (powerUps[0] == "powerup_frostshock")
			{
				if (!frostshock)
				{
					StartPowerUp();
				}
			}

			

			// The start and the first tick happen in the same frame, so the first frame's delta
			// time is already taken off the full duration.
			if (bulletUpgrade == true && powerUps[0] == "powerup_bullet") //Update timer
			{
				bulletTimer -= Time.deltaTime;
				if (bulletTimer <= 0)
				{
					bulletUpgrade = false;
					bulletTimer = 0;
                    // The primary gun's stats are reset by fixed factors chosen by its prefab
                    // clone name; for example, a rifle spread of 1.0 becomes 0.1, and any other
                    // gun is left as it is.
                    if(pc.primaryGun.name == "Rifle(Clone)")
                    {
                        pc.primaryGun.spread *= 0.1f;
                        pc.primaryGun.roundsPerShot = 1;
                    }
                    if(pc.primaryGun.name == "Shotgun(Clone)")
                    {
                        pc.primaryGun.gunType = Gun.GunType.Semi;
                        pc.primaryGun.secondsBetweenShots *= 3;
                    }
                    if(pc.primaryGun.name == "SMG(Clone)")
                    {
                        pc.primaryGun.damage *= 0.5f;
                        pc.primaryGun.roundsPerShot = 1;
                        
                    }
					// timedPowerups is kept parallel to powerUps, so removing index 0 from both
					// keeps each icon matched to its queue entry.
					powerUps.RemoveAt(0); //Remove powerup from list(PowerUp has ended)
                    Destroy(powerupGUI.timedPowerups[0]);
                    powerupGUI.timedPowerups.RemoveAt(0);
				}
			}

			

			if (cyclone == true && powerUps[0] == "powerup_cyclone") //Update timer
			{
				cycloneTimer -= Time.deltaTime;
				if (cycloneTimer <= 0)
				{
					cyclone = false;
					cycloneTimer = 0;
					powerUps.RemoveAt(0); //Remove powerup from list(PowerUp has ended)
                    Destroy(powerupGUI.timedPowerups[0]);
                    powerupGUI.timedPowerups.RemoveAt(0);
                }
			}

			if (shield == true && powerUps[0] == "powerup_shield") //Update timer
			{
				shieldTimer -= Time.deltaTime;
				if (shieldTimer <= 0)
				{
					shield = false;
					shieldTimer = 0;
					// The shield's immortality is cleared when the shield ends.
					immortal = false;
					powerUps.RemoveAt(0); //Remove powerup from list(PowerUp has ended)
                    Destroy(powerupGUI.timedPowerups[0]);
                    powerupGUI.timedPowerups.RemoveAt(0);
                }
			}

			if (kunaishield == true && powerUps[0] == "powerup_kunaishield") //Update timer
			{
				kunaishieldTimer -= Time.deltaTime;
				if (kunaishieldTimer <= 0)
				{
					kunaishield = false;
					kunaishieldTimer = 0;
					powerUps.RemoveAt(0); //Remove powerup from list(PowerUp has ended)
                    Destroy(powerupGUI.timedPowerups[0]);
                    powerupGUI.timedPowerups.RemoveAt(0);
                }
			}

			if (frostshock == true && powerUps[0] == "powerup_frostshock") //Update timer
			{
				frostshockTimer -= Time.deltaTime;
				if (frostshockTimer <= 0)
				{
					frostshock = false;
					frostshockTimer = 0;
					powerUps.RemoveAt(0); //Remove powerup from list(PowerUp has ended)
                    Destroy(powerupGUI.timedPowerups[0]);
                    powerupGUI.timedPowerups.RemoveAt(0);
                }
			}
		}
    }

	/// <summary>
	/// Sets the flag and full timer for whichever powerup is at the head of the queue and spawns
	/// its effect, parented to the player one unit above its position.
	/// </summary>
	public void StartPowerUp()
	{
		if (powerUps[0] == "powerup_bullet")
		{
			bulletUpgrade = true;
			bulletTimer = bulletDuration;
		}
		if (powerUps[0] == "powerup_cyclone")
		{
			cyclone = true;
			cycloneTimer = cycloneDuration;

            GameObject effect = Instantiate(cycloneObj);
            effect.transform.SetParent(transform);
            effect.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        }
		if (powerUps[0] == "powerup_shield")
		{
			shield = true;
			immortal = true;
			shieldTimer = shieldDuration;

            GameObject effect = Instantiate(shieldObj);
            effect.transform.SetParent(transform);
            effect.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        }
		if (powerUps[0] == "powerup_kunaishield")
		{
			kunaishield = true;
			kunaishieldTimer = kunaishieldDuration;

            // The kunai shield is not parented; it gets the player object instead and spawns at
            // the player's feet.
            GameObject effect = Instantiate(kunaishieldObj);
            effect.GetComponent<KunaiShield>().player = gameObject;
            effect.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        }
		if (powerUps[0] == "powerup_frostshock")
		{
			frostshock = true;
			frostshockTimer = frostshockDuration;

            GameObject effect = Instantiate(frostshockObj);
            effect.transform.SetParent(transform);
            effect.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        }
	}

    /// <summary>
    /// The character controller is disabled for the countdown, and the HUD of this player's slot is
    /// hidden until Revive.
    /// </summary>
    private void StartRespawn()
    {
        respawning = true;
        _characterController.enabled = false;
        // The countdown object floats one unit above the player, tilted 70 degrees, and is
        // parented so it follows the body.
        GameObject obj = Instantiate(respawnTimer, transform.position + Vector3.up, Quaternion.Euler(70, 0, 0)) as GameObject;
        obj.transform.parent = transform;
        _respawnText = obj.GetComponent<RespawnText>();
        if (Player1)
        {
            gui.playerHud1.gameObject.SetActive(false);
        }
        else
        {
            gui.playerHud2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Revive heals by 100, clears the dead flag and animation and re-enables the controller and
    /// character controller.
    /// </summary>
    private IEnumerator Revive()
    {
        if (respawnEffect != null)
        {
            Instantiate(respawnEffect, transform.position, Quaternion.identity);
        }
        if (Player1)
        {
            gui.playerHud1.gameObject.SetActive(true);
        }
        else
        {
            gui.playerHud2.gameObject.SetActive(true);
        }
        HealDamage(100);
        dead = false;
        animator.SetBool(deadHash, false);
        pc.enabled = true;
        _characterController.enabled = true;
        // immortal stays set from Die for two more seconds, giving a grace period after revival.
        yield return new WaitForSeconds(2);
        immortal = false;
    }

    /// <summary>
    /// Returns true when a dash slot is spent and false either while the controller still has
    /// charges or when all three slots are cooling down; the argument, not the Player1 field, picks
    /// which slot set is used.
    /// </summary>
    public bool DashUsed(bool player1)
    {
        bool usedSlot = false;
        if (pc.chargesLeft > 0)
        {
            return false;
        }
        if (player1)
        {
            // The first ready slot is spent and its glow turned off, so slots are spent from the
            // lowest index upward.
            for (int i = 0; i < staminaCooldownP1.Length; i++)
            {
                if (staminaCooldownP1[i])
                {
                    staminaCooldownP1[i] = false;
                    staminaCurrentCooldownP1[i] = staminaCooldowntime;
                    gui.playerHud1.dashGlows[i].enabled = false;
                    usedSlot = true;
                    break;
                }
            }
        }
        if (!player1)
        {
            for (int i = 0; i < staminaCooldownP2.Length; i++)
            {
                if (staminaCooldownP2[i])
                {
                    staminaCooldownP2[i] = false;
                    staminaCurrentCooldownP2[i] = staminaCooldowntime;
                    gui.playerHud2.dashGlows[i].enabled = false;
                    usedSlot = true;
                    break;
                }
            }
        }

        return usedSlot;
    }

    /// <summary>
    /// Counts down each cooling slot, filling its icon as it recovers, and marks a slot ready once
    /// its time runs out.
    /// </summary>
    private void StaminaCooldowns()
    {
        if (Player1)
        for (int i = 0; i < staminaCurrentCooldownP1.Length; i++)
        {
            if (staminaCurrentCooldownP1[i] > 0 && !staminaCooldownP1[i])
            {

                staminaCurrentCooldownP1[i] -= Time.deltaTime;
                // Fill is the recovered fraction; with a 5 second cooldown and 2 seconds left it
                // is (5 - 2) / 5 = 0.6.
                gui.playerHud1.dashIcons[i].fillAmount = (staminaCooldowntime - staminaCurrentCooldownP1[i]) / staminaCooldowntime;

            }
            else
            {
                // The remaining time can dip just under zero on the last tick; the next frame
                // lands here and marks the slot ready with its glow on.
                staminaCooldownP1[i] = true;
                gui.playerHud1.dashGlows[i].enabled = true;
            }
        }

		// Each Player ticks only its own slots, so playerHud2 is never touched in single player.
		if (!Player1) {
			for (int i = 0; i < staminaCurrentCooldownP2.Length; i++) {
				if (staminaCurrentCooldownP2[i] > 0 && !staminaCooldownP2[i]) {
					staminaCurrentCooldownP2[i] -= Time.deltaTime;
					gui.playerHud2.dashIcons [i].fillAmount = (staminaCooldowntime - staminaCurrentCooldownP2 [i]) / staminaCooldowntime;

				} else {
					staminaCooldownP2[i] = true;
					gui.playerHud2.dashGlows [i].enabled = true;
				}
			}
		}
	}

    /// <summary>
    /// Adds health to this player
    /// </summary>
    /// <param name="healing">How much health are you healed for</param>
    public void LifeLeech(float healing)
    {
        HealDamage(healing);
    }

    void OnDestroy()
    {
        // Removing both entries keeps the static lists from holding destroyed players across scene
        // loads.
        players.Remove(gameObject);
        playerScripts.Remove(this);
    }
}
