/*
 * Fills the end-of-round score screen. OnEnable writes the kill count, the play time and the map
 * name, and reads the stored highscore for the loaded scene. Update counts the shown total up
 * toward `totalScoreValue`, which other scripts such as ScoreScreenStats raise step by step, and
 * plays a looping beep on GameGUI's AudioSource until the count catches up. `gui` is read from
 * `GameGUI.current` in Awake, so that instance must already exist by then.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScoreScreen : MonoBehaviour {

	GameGUI gui;
	public Text kills;
	public Text time;
	public Text map;
	public Text highscore;
	public Text totalscore;
	public Text rank;
	public int totalScoreValue = 0;			
	int visibleScoreValue = 0;
	int oldVisibleScoreValue = 0;
	float timer = 0;
	public int highscoreVal;
	public Button retry;
	public Button mainMenu;
	public AudioClip miniBeep;
	public Sprite[] killedByImages;
	public Image P1killedBy;
	public Image P2killedBy;

    EventSystem es;
    SteamLeaderboards leaderboards;

    void Awake()
    {
        gui = GameGUI.current;
        retry.onClick.AddListener(() => { FindObjectOfType<InGameMenu>().Retry(); });
        mainMenu.onClick.AddListener(() => { FindObjectOfType<InGameMenu>().GoMenu(); });
        leaderboards = SteamLeaderboards.instance;
    }

    void Update()
    {
        if (visibleScoreValue != totalScoreValue)
        {
            // Lerp clamps `timer` to 0..1, so each count-up takes one second of unscaled time and
            // keeps running while the game is paused. For example, going from 0 to 500 with
            // `timer` at 0.5 shows 250.
            visibleScoreValue = (int)Mathf.Lerp(oldVisibleScoreValue, totalScoreValue, timer);
            totalscore.text = Mathf.Round(visibleScoreValue).ToString();
            timer += Time.unscaledDeltaTime;
            //beeping noice
            if (!gui.GetComponent<AudioSource>().isPlaying)
            {
                gui.GetComponent<AudioSource>().clip = miniBeep;
                gui.GetComponent<AudioSource>().loop = true;
                // The volume is cut to 65% while beeping and divided back once the count catches
                // up, so the two steps must stay paired or the volume drifts.
                gui.GetComponent<AudioSource>().volume *= 0.65f;
                gui.GetComponent<AudioSource>().Play();
            }

        }
        else if (timer > 0)
        {
            // Once caught up, the new value becomes the start point for the next increase to
            // totalScoreValue. This runs once, on the first frame after a count-up.
            oldVisibleScoreValue = visibleScoreValue;
            timer = 0;
            gui.GetComponent<AudioSource>().loop = false;
            gui.GetComponent<AudioSource>().Stop();
            gui.GetComponent<AudioSource>().volume /= 0.65f;
        }
    }

    public void setKilledbyImage(string image, bool player1)
    {
        //search
        for (int i = 0; i < killedByImages.Length; i++)
        {
            // This is a case-insensitive substring match, and the first sprite that matches wins,
            // so the order of `killedByImages` matters when one sprite name is contained in
            // another.
            if (image.ToLower().Contains(killedByImages[i].name.ToLower()))
            {
                if (player1)
                {
                    P1killedBy.GetComponent<Image>().sprite = killedByImages[i];
                }
                else
                {
                    // The second player's image only becomes visible once a sprite is set for that
                    // player.
                    P2killedBy.gameObject.SetActive(true);
                    P2killedBy.GetComponent<Image>().sprite = killedByImages[i];
                }

                break;
            }
        }
    }

	void OnEnable () {
        // In split-screen or with a gamepad, Retry is given initial focus so the buttons can be
        // navigated without a mouse.
        if (!Settings.singleplayerMode || Settings.useGamepad)
        {
            es = transform.root.GetComponentInChildren<EventSystem>();
            es.SetSelectedGameObject(retry.gameObject);
        }
		
		
		kills.text = "Kills - " + (gui.ks.killed + gui.ks.killed2).ToString();

		// Seconds are rounded and then split. For example, 125 s gives "2min 5s", and under 60 s
		// the minutes part is left out.
		float secs = Mathf.Round(Time.timeSinceLevelLoad);
		float mins = Mathf.Floor(secs / 60);
		float remsecs = secs % 60;

		time.text = "Time - ";
		if (mins > 0)
			time.text += mins.ToString() + "min ";
		time.text += remsecs.ToString() + "s";
		
		// The scene name picks the displayed map name and the leaderboard to read. For any other
		// scene, `highscoreVal` keeps its previous value.
		switch(Application.loadedLevelName) {
			case("Survival_Graveyard"):
				map.text = "Map - Hecatomb Havoc";			//Graveyard
				highscoreVal = leaderboards.getHighscore(SteamLeaderboards.LB_GRAVE);
				break;
			case("Survival_ForestCamp"):
				map.text = "Map - Death On Rails";			//Forestcamp (train level)
				highscoreVal = leaderboards.getHighscore(SteamLeaderboards.LB_FOREST);
				break;
			case("Survival_EndlessCity"):
				map.text = "Map - Panic In The City"; 		//City
				highscoreVal = leaderboards.getHighscore(SteamLeaderboards.LB_CITY);
				break;
			case("Survival_Carnival"):
				map.text = "Map - Grind House Carnage"; 		//Carnival
				highscoreVal = leaderboards.getHighscore(SteamLeaderboards.LB_CARNIVAL);
				break;
			case("Survival_Alienship"):
				map.text = "Map - Alien HQ";				//Alienship
				highscoreVal = leaderboards.getHighscore(SteamLeaderboards.LB_ALIEN);
				break;
		}
		// This compares the total as it stands at enable time. ScoreScreenStats rewrites this text
		// after it has added every bonus.
		if (totalScoreValue > highscoreVal)
		{
			highscore.text = "New highscore - " + totalScoreValue;
		}
		else
		{
			highscore.text = "Highscore - " + highscoreVal;
		}

	}


}
