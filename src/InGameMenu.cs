/*
 * Drives the pause, game-over, level-complete and survival-complete screens. Each method that
 * opens one of these freezes time, frees the cursor and activates its own buttons or stats.
 * Restart, Retry, GoMenu and Quit set timeScale back to 1 before loading a scene or quitting.
 * Pausing and resuming also switch the audio mixer between the paused and unpaused snapshots.
 * Awake creates the score screen under this object and caches the stats instance; Start finds the
 * GameGUI on the same object, whose player controllers, score data and HUD fields the other
 * methods read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;

public class InGameMenu : MonoBehaviour
{
	[HideInInspector]
	public bool menuOn;
	/// <summary>
	/// Addressed by the fixed slots noted at each use; indices up to 10 appear, so the array needs
	/// at least 11 entries.
	/// </summary>
	public GameObject[] Buttons;
	public GameObject inGameMenu;
	GameGUI gui;
	public EventSystem es;
	public Text PlayedTime;
	public Text Kills;
	public Text Score;
	public Text Kills2;
	public Text Score2;
	public ScoreScreen scorescreenPrefab;
	[HideInInspector]
	public ScoreScreen scorescreen;

	public AudioMixerSnapshot paused;
	public AudioMixerSnapshot unpaused;

	public GameObject infoScreen;
	public GameObject infoScreenButton;

	public GameObject torchInfo;

	public GameObject infoscreenController;
	public GameObject infoscreenMouseKeyboard;

	public GameObject levelInfoText;

	SteamStatsAndAchievements m_StatsAndAchievements;

	void Awake()
	{
		// With worldPositionStays false, the screen keeps its prefab layout relative to this
		// object.
		scorescreen = Instantiate(scorescreenPrefab);
		scorescreen.transform.SetParent(transform, false);
		m_StatsAndAchievements = SteamStatsAndAchievements.instance;
	}

	void Start()
	{
		if (!gui)
		{
			gui = GetComponent<GameGUI>();
		}
		es = FindObjectOfType<EventSystem>();
	}

	void Update()
	{
		if (infoScreen.activeSelf)
		{
			if (Input.GetButtonDown("Submit"))
			{
				InfoScreenOff();
			}
		}
	}

	public void InfoScreenOff()
	{
		infoScreen.SetActive(false);

		// Undoes any frozen time and re-enables every player's controller in the same step.
		Time.timeScale = 1;

		foreach (PlayerController p in gui.pc)
		{
			p.enabled = true;
		}
	}
	public void MenuOn()
	{
		// A time scale of 0 stops scaled time and physics while the menu is open.
		Time.timeScale = 0;

		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;

		menuOn = true;
		Lowpass(true);

		inGameMenu.SetActive(true);
	}

	public void GameOverOn()
	{
		Time.timeScale = 0;

		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;

		Buttons[0].SetActive(true);//first selected
		Buttons[1].SetActive(true);//restart
		Buttons[2].SetActive(true);//exit
		Buttons[3].SetActive(true);//menu
		Buttons[5].SetActive(true);//retry
		Buttons[6].SetActive(true);//playagain

	}

	public void Continue()
	{
		MenuOff();
	}

	public void Restart()
	{
		// Without the stats instance, the level-end report is skipped and the reload still
		// happens.
		if (m_StatsAndAchievements)
		{

			m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameLevelEnd);
		}

		// Time.timeScale is global and survives scene loads, so it must be unfrozen before
		// reloading.
		Time.timeScale = 1;
		// Stores the current scene and reloads it.
		Settings.sceneToLoad = Application.loadedLevel;
		Application.LoadLevel(Settings.sceneToLoad);
	}

	public void Retry()
	{
		if (m_StatsAndAchievements)
		{
			m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameLevelEnd);
		}

		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void GoMenu()
	{
		if (m_StatsAndAchievements)
		{
			m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameLevelEnd);
		}

		Time.timeScale = 1;
		inGameMenu.SetActive(false);
		Application.LoadLevel(MainMenu.MAIN_MENU);
	}

	public void Quit()
	{
		if (m_StatsAndAchievements)
		{
			m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameLevelEnd);
		}

		Time.timeScale = 1;
		Application.Quit();
	}

	public void LevelComplete()
	{
		Time.timeScale = 0;

		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;
		Buttons[10].SetActive(true);//level complete

		Buttons[2].SetActive(true);//quit
		Buttons[3].SetActive(true);//singpleplayer menu
		Buttons[7].SetActive(true);//mainmenu
		Buttons[8].SetActive(true);//playagain
		Buttons[0].SetActive(true);//first button selected

		if (Settings.singleplayerMode)
		{
			gui.P1.gameObject.SetActive(false);

			Kills.text = gui.ks.killed.ToString();
			// Rounding to whole seconds keeps both parts integral, so 89.6 becomes 90, giving 2
			// minutes, secs 30, then 1 min 30 sec.
			float seconds = Mathf.Round(Time.timeSinceLevelLoad);
			// Rounding goes up from 30 seconds on, which the decrement below undoes: 150 s gives
			// 3, then 2 min 30 sec after the decrement.
			float minutes = Mathf.Floor(seconds / 60 + 0.5f); // minutes
			float secs = seconds % 60;
			if (secs >= 30)
			{
				minutes--;
			}
			PlayedTime.text = minutes.ToString() + " min " + secs.ToString() + " sec";

			Score.text = Mathf.Round(gui.ks.score).ToString();

		}
		else
		{
			// This button is shown only in two-player mode.
			Buttons[9].SetActive(true);

			gui.P1.gameObject.SetActive(false);
			gui.P2.gameObject.SetActive(false);
			Kills.text = gui.ks.killed.ToString();//Player1
			// Same minute and second split as the single-player branch.
			float seconds = Mathf.Round(Time.timeSinceLevelLoad);
			float minutes = Mathf.Floor(seconds / 60 + 0.5f); // minutes
			float secs = seconds % 60;			
			if (secs >= 30)
			{
				minutes--;
			}
			PlayedTime.text = minutes.ToString() + " min " + secs.ToString() + " sec";
			Score.text = Mathf.Round(gui.ks.score).ToString();

			Kills2.text = gui.ks.killed2.ToString();//Player2	
			Score2.text = Mathf.Round(gui.ks.score2).ToString();
		}
	}

	public void SurvivalComplete(string attackerName)
	{
		Time.timeScale = 0;
		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;

		if (m_StatsAndAchievements)
		{

			m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameLevelEnd);

		}

		// Computes streaks for both players, even in single-player mode.
		gui.ks.CalculateStreak();
		gui.ks.CalculateStreak2();

		Debug.Log("Survivalcomplete" + attackerName);
		scorescreen.gameObject.SetActive(true);
		// Player 1's killer image is set in both modes; player 2's is added below only with two
		// players.
		scorescreen.setKilledbyImage(Player.playerScripts[0].lastAttacker, true);

		gui.timerText.enabled = false;

		if (Settings.singleplayerMode)
		{
			gui.P1.gameObject.SetActive(false);
		}
		else
		{
			gui.P1.gameObject.SetActive(false);
			gui.P2.gameObject.SetActive(false);
			scorescreen.setKilledbyImage(Player.playerScripts[1].lastAttacker, false);
		}
	}

	public void MenuOff()
	{
		Time.timeScale = 1;
		menuOn = false;
		Lowpass(false);
		// Resuming locks and hides the cursor for gamepad play, and otherwise leaves it visible
		// and confined.
		if (Settings.useGamepad)
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
			Debug.Log("Cursor off, using GamePad");
		}
		else
		{
			Cursor.lockState = CursorLockMode.Confined;
			Cursor.visible = true;
			Debug.Log("Cursor on, using Mouse");
		}
		inGameMenu.SetActive(false);
	}

	void OnMouseDown()
	{
		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;
	}

	void Lowpass(bool b)
	{
		// Pausing switches the mix instantly, while resuming blends over 0.01 seconds.
		if (b) paused.TransitionTo(0);
		else unpaused.TransitionTo(.01f);
	}
	/// <summary>
	/// Restores the unpaused mix if this object is disabled while the menu is open.
	/// </summary>
	void OnDisable()
	{
		Lowpass(false);
	}
}
