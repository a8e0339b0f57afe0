/*
 * Drives the in-game HUD. Start caches bar images, spawns a floating playerHUD prefab per player,
 * and sizes pc from whether GameEngine created player2. The playerHUD's health bar, ammo text and
 * grenade icons replace the inspector references. Other scripts push raw values through the Set*
 * methods, which scale them to 0..1. Update then eases each bar's fill toward those levels, and
 * LateUpdate keeps the floating HUDs above their players. Checkpoint methods snapshot and restore
 * the Killstreak scores, and F1/F2 toggle the FPS display and the whole UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(AudioSource))]

public class GameGUI : MonoBehaviour
{
    private GameEngine ge;
    public Text waveText, topWaveText, timerText;
    public GameObject torchGroup;
    [HideInInspector]
    public Killstreak ks;
    public PlayerController[] pc;
    public Transform fps;
    public Transform healthBar;
    private Image barFill;
    public float healthLevel;
    public Transform bossBar;
    private Image bossBarFill;
    public float bossHealth;
	//Weapon ICONS
    public Transform[] pistolIcon, shotgunIcon, machinegunIcon, lasergunIcon, minigunIcon;
	//Grenade Icons
	public Image[] grenadeIconP1, grenadeIconP2;
    //Stamina
    public Transform staminaBar;
    private Image staminaBarFill;
    private float staminaLevel;
    //Ammos
    public Text ammoText;
    /// <summary>
    /// Player2 HUD
    /// </summary>
    public Transform P1,P2;

    public Transform healthBar2;
    private Image barFill2;
    [HideInInspector]
    public float healthLevel2;
    public Transform staminaBar2;
    private Image staminaBarFill2;
    private float staminaLevel2;
    public Text ammoText2;

    public int scoreAtCheckpoint;
    public Text scoreText;
    public int scoreAtCheckpoint2;
	public Text scoreText2;
    public Text streakText;
    public Text streakText2;
    public float stopStreakTime = 5f;

    public Image staminaBarLine;

    public GameObject nameInput, nameInputButton;
    public string inputString = "ACV";
    [HideInInspector]
    public AudioSource audioSource;

    public GameObject playerHudPrefab;

    [HideInInspector]
    public playerHUD playerHud1, playerHud2;

    public GameObject playerGUIParent;

    public static GameGUI current;

    // Use this for initialization
    void Awake()
    {
        current = this;
    }

    void Start()
    {
        ge = FindObjectOfType<GameEngine>();
        audioSource = GetComponent<AudioSource>();
        // These inspector bars are the defaults; the health and ammo references are swapped for
        // the spawned playerHUD's below, while the stamina bars stay the inspector ones.
        barFill = healthBar.GetComponent<Image>();
        staminaBarFill = staminaBar.GetComponent<Image>();
        barFill2 = healthBar2.GetComponent<Image>();
        staminaBarFill2 = staminaBar2.GetComponent<Image>();
        if (bossBar) bossBarFill = bossBar.GetComponent<Image>();

        //instantiate HUD's
        GameObject g = Instantiate(playerHudPrefab);
        playerHud1 = g.GetComponent<playerHUD>();
        grenadeIconP1 = playerHud1.grenadeIcons;
        barFill = playerHud1.healthbar;
        ammoText = playerHud1.ammo;

        if (ge.player2 != null)
        {
            pc = new PlayerController[2];
            pc[0] = ge.player1.GetComponent<PlayerController>();
            pc[1] = ge.player2.GetComponent<PlayerController>();
            GameObject g1 = Instantiate(playerHudPrefab);
            playerHud2 = g1.GetComponent<playerHUD>();
            grenadeIconP2 = playerHud2.grenadeIcons;
            barFill2 = playerHud2.healthbar;
            // Green tints the second player's floating health bar.
            barFill2.color = Color.green;
            ammoText2 = playerHud2.ammo;
        }
        else
        {
            pc = new PlayerController[1];
            pc[0] = ge.player1.GetComponent<PlayerController>();
        }

        if (pc.Length == 1)
        {
            P2.gameObject.SetActive(false);
        }
        // The Wait coroutine checks player 2's primaryGun after 0.1s and again after 5s; it only
        // logs and changes no state.
        if (pc.Length == 2 && pc[1].primaryGun == null)
        {
            StartCoroutine(Wait());
        }

        ks = GetComponent<Killstreak>();
    }

    void LateUpdate()
    {
        // Floats each HUD 0.5 units above its player; player 2 is placed only when not in
        // single-player mode.
        playerHud1.transform.position = pc[0].transform.position + new Vector3(0, 0.5f, 0);
        if (!Settings.singleplayerMode)
        {
            playerHud2.transform.position = pc[1].transform.position + new Vector3(0, 0.5f, 0);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            fps.gameObject.SetActive(!fps.gameObject.activeSelf);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            ToggleUI();
        }
        // A fixed 0.5 factor halves the remaining gap each frame, e.g. fill 1 toward 0.4 goes 0.7,
        // then 0.55, then 0.475.
        barFill.fillAmount = Mathf.Lerp(barFill.fillAmount, healthLevel, 0.5f);
        staminaBarFill.fillAmount = Mathf.Lerp(staminaBarFill.fillAmount, staminaLevel, 0.5f);
        barFill2.fillAmount = Mathf.Lerp(barFill2.fillAmount, healthLevel2, 0.5f);
        staminaBarFill2.fillAmount = Mathf.Lerp(staminaBarFill2.fillAmount, staminaLevel2, 0.5f);
        if (bossBar) bossBarFill.fillAmount = Mathf.Lerp(bossBarFill.fillAmount, bossHealth, 0.5f);
    }

    /// <summary>
    /// The text shows only ammoInMag; it is the same whichever way infinite is set, and totalAmmo
    /// is not displayed.
    /// </summary>
    public void SetAmmoInfo(int totalAmmo, int ammoInMag, bool infinite)
    {
        if (infinite)
        {
            ammoText.text = ammoInMag.ToString();
        }
        else
        {
            ammoText.text = ammoInMag.ToString();
        }
    }

    public void SetHealthInfo(float health)
    {
        // Expects health on a 0–100 scale, e.g. 75 becomes fill 0.75. Boss health below uses a
        // 0–3000 scale instead.
        healthLevel = health / 100;
    }

    public void SetStaminaInfo(float stamina)
    {
        staminaLevel = stamina / 100;
    }

    public void SetBossHealthInfo(float health)
    {
        bossHealth = health / 3000;
    }

    /// <summary>
    /// Prefills the field with the stored name, focuses it, and frees and shows the cursor so the
    /// player can type.
    /// </summary>
    public void askPlayerName(){
        nameInput.GetComponent<InputField>().text = PlayerPrefs.GetString("playerName");
        nameInput.SetActive(true);
        nameInput.GetComponent<InputField>().ActivateInputField();
        nameInput.GetComponent<InputField>().Select();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// An empty entry keeps the previously stored name. Each player's DeathEvent then runs as a
    /// coroutine hosted on this GUI object.
    /// </summary>
    public void setPlayerName(){
        if(!string.IsNullOrEmpty(nameInput.GetComponent<InputField>().text)){
            PlayerPrefs.SetString("playerName", nameInput.GetComponent<InputField>().text);
        }
        nameInput.SetActive(false);
        StartCoroutine(ge.player1.GetComponent<Player>().DeathEvent());

        if (ge.player2 != null)
        {
            StartCoroutine(ge.player2.GetComponent<Player>().DeathEvent());
        }
    }

    public void saveScoreAtCheckpoint()
    {
        // CalculateStreak runs before the scores are read, so the snapshot includes whatever it
        // changes.
        ks.CalculateStreak();
        Debug.Log("saveScoreAtCheckpoint");
        scoreAtCheckpoint = ks.score;
        scoreAtCheckpoint2 = ks.score2;
    }

    public void resetScoreAtCheckpoint()
    {
        Debug.Log("resetScoreAtCheckpoint");
        ks.score = scoreAtCheckpoint;
        ks.score2 = scoreAtCheckpoint2;
    }

    public void SetAmmoInfo2(int totalAmmo, int ammoInMag, bool infinite)
    {
        if (infinite)
        {
            ammoText2.text = ammoInMag.ToString();
        }
        else
        {
            ammoText2.text = ammoInMag.ToString();
        }
    }

    public void SetHealthInfo2(float health)
    {
        healthLevel2 = health / 100;
    }

    public void SetStaminaInfo2(float stamina)
    {
        staminaLevel2 = stamina / 100;
    }
	
	/// <summary>
	/// i indexes the chosen player's grenade icon array, so it must lie within that array.
	/// </summary>
	public void SetGrenadeVisible(int i, bool state, bool player1) {
		if(player1) {
			grenadeIconP1[i].gameObject.SetActive(state);
		}
		if(!player1) {
			grenadeIconP2[i].gameObject.SetActive(state);
		}
	}

    void ToggleUI()
    {
        playerHud1.gameObject.SetActive(!playerHud1.gameObject.activeSelf);
        playerGUIParent.gameObject.SetActive(!playerGUIParent.gameObject.activeSelf);
        // Player 2's HUD is toggled only when two controllers exist, since playerHud2 is only
        // created then.
        if (pc.Length != 1)
            playerHud2.gameObject.SetActive(!playerHud2.gameObject.activeSelf);
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.1f);
        if (pc[1].primaryGun != null)
        {
            yield break;
        }
        else
        {
            Debug.Log("p2 ase ei löydy, odotetaan lisää");
            yield return new WaitForSeconds(5);
            if (pc[1].primaryGun != null)
            {
                yield break;
            }
            Debug.Log("ei vittu löydy");
        }
    }
	
	/// <summary>
	/// For each player, shows the icon matching the primary gun's ID (0–2) or the secondary's (3–4)
	/// and hides the others. Secondary icons are moved to the front of their sibling order with the
	/// Enabled animator flag off.
	/// </summary>
	private void InitGuns() {
		for(int i=0; i<pc.Length; i++) {
			if(pc[i].primaryGun.gunID == 0) {
				pistolIcon[i].gameObject.SetActive(true);
				pistolIcon[i].GetComponent<Animator>().SetBool("Enabled", true);
			} else {
				pistolIcon[i].gameObject.SetActive(false);
			}
			if(pc[i].primaryGun.gunID == 1) {
				shotgunIcon[i].gameObject.SetActive(true);
				shotgunIcon[i].GetComponent<Animator>().SetBool("Enabled", true);
			} else {
				shotgunIcon[i].gameObject.SetActive(false);
			}
			if(pc[i].primaryGun.gunID == 2) {
				machinegunIcon[i].gameObject.SetActive(true);
				machinegunIcon[i].GetComponent<Animator>().SetBool("Enabled", true);

			} else {
				machinegunIcon[i].gameObject.SetActive(false);
			}
			if(pc[i].secondaryGun.gunID == 3) {
				lasergunIcon[i].gameObject.SetActive(true);
				lasergunIcon[i].GetComponent<Animator>().SetBool("Enabled", false);
				lasergunIcon[i].transform.SetAsFirstSibling();
			} else {
				lasergunIcon[i].gameObject.SetActive(false);
			}
			if(pc[i].secondaryGun.gunID == 4) {
				minigunIcon[i].gameObject.SetActive(true);
				minigunIcon[i].GetComponent<Animator>().SetBool("Enabled", false);
				minigunIcon[i].transform.SetAsFirstSibling();
			} else {
				minigunIcon[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Ammo text turns white for the primary gun and pale yellow for the secondary; any other
	/// current gun leaves the colour unchanged.
	/// </summary>
	public void WeaponSwitch(int i) {
		if(pc[i].currentGun.gunID == pc[i].primaryGun.gunID) { // main
			if(i == 0) {
				ammoText.color = new Color(1, 1, 1);
			} else {
				ammoText2.color = new Color(1, 1, 1);
			}
			
		} else if(pc[i].currentGun.gunID == pc[i].secondaryGun.gunID) {
			if(i == 0) {
				ammoText.color = new Color(1, 1, 0.2f);
			} else {
				ammoText2.color = new Color(1, 1, 0.2f);
			}
		}
	}
}
