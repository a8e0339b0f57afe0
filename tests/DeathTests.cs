/*
 * Tests for death, checkpoints, the pause menu, the score screen, coop revives and the local score
 * list. Each test owns a GameRun in a using block, loads a level through PlayerTests.StartLevel,
 * then drives it with text commands such as "axis", "wait", "press", "click" and "frames". The
 * tests then check live scene objects, PlayerPrefs, Time and the Steam leaderboard. Two helpers
 * read the scene as it stands: one picks a player, the other flattens every score panel into one
 * string.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class DeathTests
    {
        /// <summary>
        /// Any n other than 1 selects the player whose Player1 flag is false, which is player 2;
        /// First throws when there is no such player.
        /// </summary>
        static Player Player(int n) { return Object.FindObjectsOfType<Player>().First(p => p.Player1 == (n == 1)); }

        /// <summary>
        /// Panels are joined label then value, separated by "|", in the order FindObjectsOfType
        /// returns them. The tests compare against fixed strings, so they depend on that order,
        /// e.g. "1x Kill 50|Time bonus 12".
        /// </summary>
        static string Panels() { return string.Join("|", Object.FindObjectsOfType<ScorePanel>().Select(p => p.text.text + " " + p.value.text)); }

        [Fact]
        public void ACheckpointSavesOnceAndContinueResumesThere()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            run.Do("axis Horizontal 1");   // to the checkpoint 6 to the right, and past it
            run.Do("wait 2");
            run.Do("axis Horizontal 0");
            float saved = PlayerPrefs.GetFloat("Player1X");
            Assert.InRange(saved, 4f, 5f);
            // Once the checkpoint has saved, its collider is off and its decal is clear, so
            // passing it again cannot save a second time.
            Assert.False(GameRun.Find<Collider>("Checkpoint").enabled);
            Assert.Equal(Color.clear, GameRun.Find<Renderer>("RedDecal").material.color);

            // This goes back through the menus to Continue, which must reload level 1 with player
            // 1 at exactly the saved x.
            run.Do("press Cancel");
            run.Do("click MainMenu");
            run.Do("click Play");
            run.Do("click OnePlayer");
            run.Do("click Continue");
            run.Do("frames 1");
            Assert.Equal(1, Application.loadedLevel);
            Assert.Equal(saved, Player(1).transform.position.x);
        }

        [Fact]
        public void ThePauseMenuStopsTimeAndItsButtonsDoWhatInGameMenuSays()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run, level: 2);
            run.Do("press Cancel");
            // Pausing sets the time scale to 0; Continue gives back 1.
            Assert.Equal(0f, Time.timeScale);
            run.Do("click Info");
            Assert.True(GameObject.Find("InfoScreen"));
            run.Do("press Submit");
            Assert.Null(GameObject.Find("InfoScreen"));
            run.Do("click Continue");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("PauseMenu"));

            // Each pass waits 1 s first, so a reload shows as timeSinceLevelLoad falling back near
            // 0. Both buttons must reload level 2 with time running again.
            foreach (string button in new[] { "Retry", "Restart" })
            {
                run.Do("wait 1");
                run.Do("press Cancel");
                run.Do("click " + button);
                run.Do("frames 1");
                Assert.InRange(Time.timeSinceLevelLoad, 0f, 0.1f);
                Assert.Equal((1f, 2), (Time.timeScale, Application.loadedLevel));
            }

            run.Do("press Cancel");
            run.Do("click Quit");
            // Quit only raises PlayerLoop.QuitRequested, which the test reads in place of closing
            // anything.
            Assert.True(PlayerLoop.QuitRequested);
        }

        [Fact]
        public void ALoneDeathEndsInTheScoreScreenWhichFilesTheRun()
        {
            // steam: true gives a SteamLeaderboards instance, whose Graveyard highscore is read
            // after the run is filed.
            using var run = new GameRun(steam: true);
            PlayerTests.StartLevel(run);
            AudioSource hud = GameGUI.current.GetComponent<AudioSource>();
            hud.volume = 0.5f;   // the HUD's sounds at half
            GameGUI.current.ks.SetScoreInfo(50f, true);   // an enemy's death scores so
            // 150 damage is more than the full 100 health, so player 1 dies at once.
            Player(1).TakeDamage(150f, 0.2f, "Zombie(Clone)");
            run.Do("wait 6.1");
            Assert.Equal(0f, Time.timeScale);
            // The checked value is the alpha of the first InGameMenu button's image, to 3 places.
            Assert.Equal(0.7f, Object.FindObjectOfType<InGameMenu>().Buttons[0].GetComponent<RawImage>().color.a, 3);
            Assert.Equal("zombie", GameRun.Find<Image>("P1KilledBy").sprite.name);
            // About 6 s pass between death and this check, which matches "Time - 6s" on the score
            // screen.
            Assert.Equal("Kills - 1|Time - 6s|Map - Hecatomb Havoc", string.Join("|", new[] { "ScoreKills", "ScoreTime", "ScoreMap" }.Select(n => GameRun.Find<Text>(n).text)));
            Assert.Null(GameObject.Find("ScoreRetry"));

            run.Do("wait 3");
            // The total is the kill line plus the time bonus: 50 + 12 = 62.
            Assert.Equal("1x Kill 50|Time bonus 12", Panels());
            Assert.Equal("62", GameRun.Find<Text>("TotalScore").text);
            Assert.Equal("New personal highscore! - 62", GameRun.Find<Text>("Highscore").text);
            Assert.Equal(0.5f, hud.volume, 3);   // the tally's beep lowered it and gave it back
            run.Do("click ScoreMainMenu");
            run.Do("wait 2");
            // A local list line reads "rank. name score (m:ss)", so 6 s shows as 0:06.
            Assert.Equal("1. Player 62 (0:06)\n", GameRun.Find<Text>("Scores_Survival_Graveyard").text);
            Assert.Equal(62, SteamLeaderboards.instance.getHighscore(SteamLeaderboards.LB_GRAVE));
            // Choosing the Graveyard map from the menus loads level 1.
            run.Do("click Play");
            run.Do("click OnePlayer");
            run.Do("click Survival_Graveyard");
            run.Do("click Play");
            Assert.Equal(1, Application.loadedLevel);
        }

        [Fact]
        public void InCoopEachColumnCountsItsStreakTiersAndTheTimeBonusOnce()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run, "pad 1 connect", coop: true);
            // Ten kills of 10 fill column 1 with "10x Kill 100" and one Xenoblast of 250. Column 2
            // stays at zero, and each column adds its own time bonus of 6: 100 + 250 + 6 + 6 =
            // 362.
            for (int i = 0; i < 10; i++) GameGUI.current.ks.SetScoreInfo(10f, true);   // a Xenoblast streak
            Player(1).TakeDamage(150f);
            Player(2).TakeDamage(150f);
            run.Do("wait 12");
            Assert.Equal("10x Kill 100|0x Kill 0|1x Xenoblast 250|0x Xenoblast 0|Time bonus 6|Time bonus 6", Panels());
            Assert.Equal("362", GameRun.Find<Text>("TotalScore").text);
        }

        [Fact]
        public void ADownedPartnerRevivesAfterTheCountdownWithAShortGrace()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run, "pad 1 connect", coop: true);
            Player p1 = Player(1);
            p1.TakeDamage(150f);
            // Half a second after a lethal hit the player is down, the countdown shows 5 and
            // player 1's HUD is hidden.
            run.Do("wait 0.5");
            Assert.True(p1.dead);
            Assert.Equal("5", GameRun.Find<Text>("Countdown").text);
            Assert.False(GameGUI.current.playerHud1.gameObject.activeSelf);

            // 0.5 + 4.6 = 5.1 s after the hit, the player is back at full health and the countdown
            // is gone.
            run.Do("wait 4.6");
            Assert.False(p1.dead);
            Assert.Equal(100f, p1.health);
            Assert.Null(GameObject.Find("Countdown"));
            // A hit right after the revive is ignored (grace). The same 30 damage 2 s later lands
            // and leaves 70.
            p1.TakeDamage(30f);
            Assert.Equal(100f, p1.health);
            run.Do("wait 2");
            p1.TakeDamage(30f);
            Assert.Equal(70f, p1.health);
        }

        [Fact]
        public void TheLocalListKeepsTheTenBestBestFirst()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            Leaderboard board = Object.FindObjectOfType<Leaderboard>();
            // These are twelve entries: P1 to P11 scoring 10 to 110 at 60 s, plus Tie at 100 and
            // 61 s. Ten are kept, so the tenth is P3 at 30 and P1 and P2 are dropped. Tie is
            // listed after P10, which has the same score.
            for (int i = 1; i <= 11; i++) board.AddScore("P" + i, i * 10, 60);
            board.AddScore("Tie", 100, 61);
            run.Boot();
            string[] lines = GameRun.Find<Text>("Scores_Survival_Graveyard").text.Split('\n');
            Assert.Equal(new[] { "1. P11 110 (1:00)", "2. P10 100 (1:00)", "3. Tie 100 (1:01)", "4. P9 90 (1:00)" }, lines.Take(4));
            Assert.Equal("10. P3 30 (1:00)", lines[9]);
            // The text ends with a newline, so splitting it leaves an empty eleventh element.
            Assert.Equal("", lines[10]);
        }
    }
}
