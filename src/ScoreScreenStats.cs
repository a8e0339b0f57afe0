/*
 * Builds the animated list of score rows on the score screen. On enable, a coroutine adds rows one
 * at a time: kills, then each of the five killstreak tiers, then a distance or time bonus. Each
 * row adds its amount to the shared `ScoreScreen.totalScoreValue`, which ScoreScreen then counts
 * up. In split-screen, Start clones this object as `pNum` 1 so that each player gets a column.
 * After the last row, the coroutine posts the total to Steam, the local leaderboard and analytics,
 * and then reveals the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScoreScreenStats : MonoBehaviour {

	GameGUI gui;
	ScoreScreen ss;
	public ScorePanel panelPrefab;
	public int pNum = 0;
	public int xenokillBonus;
	public int xenoblastBonus;
	public int xenomassacreBonus;
	public int xenomayhemBonus;
	public int massxenocideBonus;

	int total = 0;										//stat screen count up
	int panelsCreated = 0;
	float timer = 0;									//to control how fast stats are displayed
	CanvasGroup cg;										//for smooth fade in
	bool skip = false;									//for when player clicks to skip the updating
	Player player;
	public AudioClip newHighscore;

    SteamLeaderboards leaderboards;

    public Button retry;
	public Button mainMenu;
	void Awake () {
		gui = GameGUI.current;
		ss = FindObjectOfType<ScoreScreen>();
		player = FindObjectOfType<Player>();
	}

	void Update () {
		// `timer` runs on unscaled time and measures the gap since the last row; NewPanel waits on
		// it. Pressing any key shortens later gaps and drops the fade.
		timer += Time.unscaledDeltaTime;
		if (Input.anyKey) 
			skip = true;
	}

    void Start()
    {
        leaderboards = SteamLeaderboards.instance;

        if (leaderboards == null)
        {
            Debug.LogError("SaveManager.cs: Steam leaderboards object not found!!!");
        }

        // The clone's own Start sees `pNum` 1, so no further copies are made.
        if (!Settings.singleplayerMode && pNum == 0)
        {
            ScoreScreenStats splitScreenStatsScreen = (ScoreScreenStats)Instantiate(this);
            splitScreenStatsScreen.transform.SetParent(transform.parent, false);
            splitScreenStatsScreen.pNum = 1;
        }
    }

	void OnEnable(){
		skip = false;
		if (pNum == 0) {
			StartCoroutine(CreatePanels());
			ss.totalscore.text = string.Empty;
		}
	}

	IEnumerator CreatePanels() {
		// A clone made in Start receives OnEnable during Instantiate while its copied `pNum` is
		// still 0, so it starts this coroutine too. Waiting one frame lets `pNum` be set to 1
		// before it is read below.
		yield return null;

		int multi = 0;
		string thisText = string.Empty;

		if(pNum == 0) {
			multi = gui.ks.score;
			ss.totalScoreValue += gui.ks.score;
			thisText = gui.ks.killed + "x Kill";
		}
		if(pNum == 1) {
			multi = gui.ks.score2;
			ss.totalScoreValue += gui.ks.score2;
			thisText = gui.ks.killed2 + "x Kill";
		}

		yield return StartCoroutine(NewPanel(thisText, multi));

		// A tier row appears when either player has that streak, so both columns show the same
		// rows, possibly with 0x. For example, 3 streaks with a bonus of 50 add 150.
		if (gui.pc[0].player.killstreaks[0] > 0 || (gui.pc.Length > 1 && gui.pc[1].player.killstreaks[0] > 0)) {
			multi = 0;
			multi = gui.pc[pNum].player.killstreaks[0] * xenokillBonus;
			ss.totalScoreValue += multi;
            thisText = gui.pc[pNum].player.killstreaks[0] + "x Xenokill";
			yield return StartCoroutine(NewPanel(thisText, multi));
		}
		if(gui.pc[0].player.killstreaks[1] > 0 || (gui.pc.Length > 1 && gui.pc[1].player.killstreaks[1] > 0)) {
			multi = gui.pc[pNum].player.killstreaks[1] * xenoblastBonus;
			ss.totalScoreValue += multi;
			thisText = gui.pc[pNum].player.killstreaks[1] + "x Xenoblast";
			yield return StartCoroutine(NewPanel(thisText, multi));
		}
		if(gui.pc[0].player.killstreaks[2] > 0 || (gui.pc.Length > 1 && gui.pc[1].player.killstreaks[2] > 0)) {
			multi = gui.pc[pNum].player.killstreaks[2] * xenomassacreBonus;
			ss.totalScoreValue += multi;
			thisText = gui.pc[pNum].player.killstreaks[2] + "x Xenomassacre";
			yield return StartCoroutine(NewPanel(thisText, multi));
		}
		if(gui.pc[0].player.killstreaks[3] > 0 || (gui.pc.Length > 1 && gui.pc[1].player.killstreaks[3] > 0)) {
			multi = gui.pc[pNum].player.killstreaks[3] * xenomayhemBonus;
			ss.totalScoreValue += multi;
			thisText = gui.pc[pNum].player.killstreaks[3] + "x Xenomayhem";
			yield return StartCoroutine(NewPanel(thisText, multi));
		}
		if(gui.pc[0].player.killstreaks[4] > 0 || (gui.pc.Length > 1 && gui.pc[1].player.killstreaks[4] > 0)) {
			multi = gui.pc[pNum].player.killstreaks[4] * massxenocideBonus;
			ss.totalScoreValue += multi;
			thisText = gui.pc[pNum].player.killstreaks[4] + "x Mass Xenocide";
			yield return StartCoroutine(NewPanel(thisText, multi));
		}
		
		// In endless mode the bonus is the rounded distance travelled. Otherwise it is based on
		// seconds played, doubled in singleplayer: 90.4 s gives 181 in singleplayer and 90 in
		// multiplayer.
		if (PlayerStartingPosition.current.currentType == PlayerStartingPosition.StartType.ENDLESS)
		{
			multi = Mathf.RoundToInt(FindObjectOfType<QuadPlacer>().totalDistanceTravelled);
			thisText = "Distance bonus";
		}
		else
		{
            if (Settings.singleplayerMode)
            {
                multi = Mathf.RoundToInt(Time.timeSinceLevelLoad * 2);
            }
            else
            {
                multi = Mathf.RoundToInt(Time.timeSinceLevelLoad);
            }

			thisText = "Time bonus";
		}


		ss.totalScoreValue += multi;
        // The upload happens once every bonus is included, before the last row finishes showing.
        updateSteamLeaderboards();


		yield return StartCoroutine(NewPanel(thisText, multi));

        if (pNum == 0)
        {
            // Only the first column adds the combined total, under the stored player name and with
            // the rounded seconds played.
            FindObjectOfType<Leaderboard>().AddScore(PlayerPrefs.GetString("playerName"), ss.totalScoreValue, Mathf.RoundToInt(Time.timeSinceLevelLoad));
        }

        if (GoogleAnalyticsV3.instance)
        {
			FPSCounter fpscounter =	FindObjectOfType<FPSCounter>();
			// Both FPS values stay at 0 when no FPSCounter exists.
			float avgfps = 0, lowestfps = 0;
			if(fpscounter != null) {
				avgfps = fpscounter.GetComponent<FPSCounter>().currentAvgFPS;
				lowestfps = fpscounter.GetComponent<FPSCounter>().lowestFPS;
			}
			string gun = player.GetComponent<PlayerController>().currentGun.name;
			int gren = player.GetComponent<PlayerController>().selectedGrenade;
			GoogleAnalyticsV3.instance.LogEvent(new EventHitBuilder().SetEventCategory("Death").SetEventAction("Death:" + PlayerPrefs.GetString ("playerName") + ":" + ss.totalScoreValue + ":" + Mathf.RoundToInt(Time.timeSinceLevelLoad) + ":" + Application.loadedLevelName + ":" + avgfps + ":" + lowestfps + ":" + gun + ":" + gren));
        }

        // This replaces the text ScoreScreen set, and it swaps the main camera's music for a
        // one-shot highscore clip.
        if (ss.totalScoreValue > ss.highscoreVal)
		{
			ss.highscore.text = "New personal highscore! - " + ss.totalScoreValue;
			ss.highscore.color = new Color(1f, 0.5f, 0);
            AudioSource music = Camera.main.GetComponent<AudioSource>();
            music.clip = newHighscore;
            music.loop = false;
            music.Play();
		}

		// The buttons stay hidden until every row has been shown.
		retry.gameObject.SetActive(true);
		mainMenu.gameObject.SetActive(true);
	}

    /// <summary>
    /// Maps the scene build index to a leaderboard id, where 999 means "none" and skips the upload.
    /// It returns early when no SteamLeaderboards instance exists.
    /// </summary>
    void updateSteamLeaderboards()
    {       
        if(!leaderboards) {
            return;
        }
        
        int leaderboardNumber = 999;

        switch(Application.loadedLevel) {
            case MainMenu.MAIN_MENU:
                Debug.LogError("Attempted to update highscore for main menu scene!!!");
                leaderboardNumber = 999;
                break;
            case MainMenu.SURVIVAL_LEVEL_1_GRAVEYARD: 
                leaderboardNumber = SteamLeaderboards.LB_GRAVE;
                break;
            case MainMenu.SURVIVAL_LEVEL_2_FORESTCAMP:
                leaderboardNumber = SteamLeaderboards.LB_FOREST;
                break;
            case MainMenu.SURVIVAL_LEVEL_3_ENDLESS_CITY:
                leaderboardNumber = SteamLeaderboards.LB_CITY;
                break;
            case MainMenu.SURVIVAL_LEVEL_4_CARNIVAL:
                leaderboardNumber = SteamLeaderboards.LB_CARNIVAL;
                break;
            case MainMenu.SURVIVAL_LEVEL_5_ALIENSHIP:
                leaderboardNumber = SteamLeaderboards.LB_ALIEN;
                break;
            default:
                Debug.LogError("SaveManager.cs: Error determining leaderboard from loaded level");
                break;
        }

        if (leaderboardNumber != 999)
        {
            leaderboards.UpdateLeaderboardScore(leaderboardNumber, ss.totalScoreValue);
        }
        
    }

	/// <summary>
	/// Waits until 0.7 s (0.1 s when skipping) has passed since the last row, then resets `timer`
	/// and adds a row. Rows alternate between grey (even count) and black (odd count) backgrounds.
	/// </summary>
	IEnumerator NewPanel(string t, int score) {

		yield return null;

		if (!skip) {
			while (timer < 0.7f)
				yield return null;
		} else {
			while (timer < 0.1f)
				yield return null;
		}

		timer = 0;
		panelsCreated++;

		ScorePanel newPanel = Instantiate(panelPrefab);
		newPanel.transform.SetParent(transform, false);
		newPanel.text.text = t;
		newPanel.value.text = score.ToString();

		int modulo = panelsCreated % 2;

		// `updateAlpha` writes to `cg`, so the 0.5 s fade always targets the newest row.
		cg = newPanel.GetComponent<CanvasGroup>();
		if (!skip) {
			LeanTween.value(gameObject, updateAlpha, 0f, 1f, .5f).setIgnoreTimeScale(true); 
		}else {
			cg.alpha = 1f;

		}
		if (modulo == 0)
			newPanel.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 0.7f);
		else
			newPanel.GetComponent<Image>().color = new Color(0, 0, 0, 0.7f);
		
		yield return new WaitForEndOfFrame();
	}

	void updateAlpha(float val) {
		cg.alpha = val;
	}
	
	/// <summary>
	/// Destroys every child row so the list starts empty the next time it is enabled.
	/// </summary>
	void OnDisable() {
		//clear panels

		var children = new System.Collections.Generic.List<GameObject>();
		foreach (Transform child in transform) 
			children.Add(child.gameObject);
		children.ForEach(child => Destroy(child));
	}

}
