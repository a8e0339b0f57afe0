/*
 * Debug keys: '.' toggles the debug and leaderboard screens, '-' the debug and stats screens;
 * pressing both in one frame leaves the debug screen as it was.
 */
using UnityEngine;

public class EnableSteamDebugScreen : MonoBehaviour {

	public GameObject debugScreen;
	public GameObject statsAndAchievementsScreen;
	public GameObject leaderboardScreen;

	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(".")){
			debugScreen.active = !debugScreen.active;
			leaderboardScreen.active = !leaderboardScreen.active;
		}


		if(Input.GetKeyDown("-")){
			debugScreen.active = !debugScreen.active;
			statsAndAchievementsScreen.active = !statsAndAchievementsScreen.active;
		}
	}
}
