/*
 * Runs the game with Steam enabled through GameRun, drives it with text commands such as "wait",
 * "click", "select", "press" and "frames", and then checks UI objects, PlayerPrefs and Steam
 * stats. Each run is disposed by its using declaration. Tests that check a filed score call
 * run.Boot() afterwards and reopen the Leaderboards menu so the boards are read again.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SteamTests
    {
        [Fact]
        public void WithSteamTheAccountNameIsStoredAndTheFieldLocked()
        {
            using var run = new GameRun(steam: true);
            Assert.Equal("Player", PlayerPrefs.GetString("playerName"));
            Assert.Null(GameObject.Find("NameQuery"));
            Assert.Equal("Player", GameRun.Find<InputField>("SettingsNameInput").text);
            Assert.False(GameRun.Find<Button>("SettingsName").interactable);
        }

        [Fact]
        public void TheMenuShowsEachLevelsTopListFriendsAndOwnRank()
        {
            using var run = new GameRun(steam: true);
            run.Do("wait 1");
            // The score goes straight through SteamLeaderboards before the second Boot, so the
            // menu opened afterwards must show it; "frames 1" lets one frame pass after the call.
            SteamLeaderboards.instance.UpdateLeaderboardScore(SteamLeaderboards.LB_FOREST, 1234);
            run.Do("frames 1");

            run.Boot();
            run.Do("wait 2");
            run.Do("click Leaderboards");
            run.Do("select ForestCamp");
            Text global = GameRun.Find<Text>("ForestCampBoard");
            Assert.True(global.enabled);
            // A single 1234 score yields both the top-list line and, after the "..." separator,
            // the player's own rank line.
            Assert.Equal("1. 1234 Player\n...\n1. 1234 Player", global.text);
            Assert.Equal(1234, SteamLeaderboards.instance.getHighscore(SteamLeaderboards.LB_FOREST));

            run.Do("click Friends");
            // Clicking Friends hides the global board text and enables ForestCampBoard2, which
            // holds the friends list alone.
            Assert.False(global.enabled);
            Assert.True(GameRun.Find<Text>("ForestCampBoard2").enabled);
            Assert.Equal("1. 1234 Player\n", GameRun.Find<Text>("ForestCampBoard2").text);
        }

        [Fact]
        public void ALevelPlayedWhileTheMenusDownloadIsPendingStillFilesItsScore()
        {
            using var run = new GameRun(steam: true);
            run.Do("frames 25");   // the menu goes with a board download pending, whose answer then fails
            // These four clicks open the Graveyard survival level; damage follows one second in,
            // and the nine-second wait gives the level time to file its score.
            foreach (string button in new[] { "Play", "OnePlayer", "Survival_Graveyard", "Play" }) run.Do("click " + button);
            run.Do("wait 1");
            Object.FindObjectOfType<Player>().TakeDamage(150f);
            run.Do("wait 9");

            run.Boot();
            run.Do("wait 2");
            run.Do("click Leaderboards");
            run.Do("select Graveyard");
            // Only a first rank line is required, not a particular score.
            Assert.StartsWith("1. ", GameRun.Find<Text>("GraveyardBoard").text);
        }

        [Fact]
        public void KillsAreStoredAtLevelEndScoresGrantAchievementsAndTheDebugScreenShowsTheBoard()
        {
            using var run = new GameRun(steam: true);
            PlayerTests.StartLevel(run);
            run.Do("wait 10.5");
            // Enemies alive at 10.5 seconds are counted before KillAllZombies, so NumKills must
            // equal that count once the level ends.
            int killed = MobileSpawner.current.enemyList.Count;
            Assert.True(killed > 0);
            MobileSpawner.current.KillAllZombies();
            Object.FindObjectOfType<Player>().TakeDamage(1000f);
            run.Do("wait 8");

            int kills;
            SteamUserStats.GetStat("NumKills", out kills);
            Assert.Equal(killed, kills);
            bool achieved;
            SteamUserStats.GetAchievement("ACH_SCORE_GRAVEYARD", out achieved);
            Assert.False(achieved);
            // Filing 12000 for the Graveyard board grants ACH_SCORE_GRAVEYARD, which the level's
            // own score left unset.
            SteamLeaderboards.instance.UpdateLeaderboardScore(SteamLeaderboards.LB_GRAVE, 12000);
            SteamUserStats.GetAchievement("ACH_SCORE_GRAVEYARD", out achieved);
            Assert.True(achieved);

            // The first "." press shows the debug lines naming the board; the second press removes
            // them.
            run.Do("press .");
            Assert.Contains("GetLeaderboardName(m_SteamLeaderboard) : AlienShip", GUILayout.Lines);
            run.Do("press .");
            Assert.DoesNotContain(GUILayout.Lines, line => line.StartsWith("GetLeaderboardName"));
        }
    }
}
