/*
 * Drives the main menu through a GameRun by scripted commands (click, type, press, pad, wait,
 * frames) and checks what the menus leave behind: the current menu, widget texts and sprites,
 * PlayerPrefs and the client.cfg file in the run's DataDir. Each test builds its own GameRun in a
 * using block. Where a test calls Boot after making changes, the asserts that follow show what a
 * fresh start reads back from what was saved. The two helpers look up the active menu and an
 * Image's sprite by object name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The name of the GameObject that MenuManager holds as CurrentMenu, such as "MainMenu" or
        /// "ModeMenu".
        /// </summary>
        static string CurrentMenu() { return Object.FindObjectOfType<MenuManager>().CurrentMenu.name; }

        /// <summary>
        /// The sprite name shown by the Image on the named object; loadout slots show
        /// "&lt;item&gt;_ui" sprites, and power-up slots show sprites named after the power-up id.
        /// </summary>
        static string SpriteOf(string name) { return GameRun.Find<Image>(name).sprite.name; }

        [Fact]
        public void FirstStartWithoutSteamAsksForTheNameAndSavesIt()
        {
            using var run = new GameRun();
            InputField query = GameRun.Find<InputField>("NameQuery");
            // On a first start the query is already filled with letters followed by digits, so
            // pressing OK without typing still gives a usable name.
            Assert.Matches("^[A-Za-z]+[0-9]+$", query.text);
            // Typing into the settings field while the query is open must save nothing, so
            // playerName is still empty on the next line.
            run.Do("type SettingsNameInput Ghost");   // behind the query, in a closed menu
            Assert.Equal("", PlayerPrefs.GetString("playerName"));

            run.Do("type NameQuery Alice");
            run.Do("click NameOK");

            Assert.Equal("Alice", PlayerPrefs.GetString("playerName"));
            Assert.Equal("Alice", GameRun.Find<InputField>("SettingsNameInput").text);
            // OK closes the query and also copies the name into the settings field, so the two
            // never show different names.
            Assert.Null(GameObject.Find("NameQuery"));

            // After Boot the query stays away because a saved name now exists.
            run.Boot();
            Assert.Null(GameObject.Find("NameQuery"));
            Assert.Equal("Alice", GameRun.Find<InputField>("SettingsNameInput").text);
        }

        [Fact]
        public void ButtonsOpenMenusCancelGoesBackAndAnyKeyClosesTheCredits()
        {
            using var run = new GameRun();
            Assert.True(GameObject.Find("GreenlightBanner"));
            run.Do("click Play");
            Assert.Equal("ModeMenu", CurrentMenu());
            // The banner only shows on the main menu; leaving it for ModeMenu hides it.
            Assert.Null(GameObject.Find("GreenlightBanner"));
            run.Do("click OnePlayer");
            Assert.Equal("LevelMenu", CurrentMenu());

            // Cancel goes back one level at a time: LevelMenu, then ModeMenu, then MainMenu.
            run.Do("press Cancel");
            Assert.Equal("ModeMenu", CurrentMenu());
            run.Do("press Cancel");
            Assert.Equal("MainMenu", CurrentMenu());

            run.Do("click Credits");
            Assert.Equal("CreditsMenu", CurrentMenu());
            // Any key ends the credits, not only Cancel; space is used here.
            run.Do("press space");
            Assert.Equal("MainMenu", CurrentMenu());
        }

        [Fact]
        public void GamepadOnlyItemsFollowTheConnectedPad()
        {
            using var run = new GameRun();
            // Until a pad is seen, Coop cannot be clicked and the CoopNeedsPad hint is shown.
            Assert.False(GameRun.Find<Button>("Coop").interactable);
            Assert.True(GameRun.Find<Text>("CoopNeedsPad").enabled);

            run.Do("pad 1 connect");
            // The menu polls the pads, so each change is followed by a wait of just over a second
            // before the items are checked.
            run.Do("wait 1.1");
            Assert.True(GameRun.Find<Button>("Coop").interactable);
            Assert.False(GameRun.Find<Text>("CoopNeedsPad").enabled);

            run.Do("pad 1 disconnect");
            run.Do("wait 1.1");
            Assert.False(GameRun.Find<Button>("Coop").interactable);
        }

        [Fact]
        public void VideoSettingsAreAppliedSavedAndReadBack()
        {
            using var run = new GameRun();
            run.Do("click Settings");
            // One step on from the default gives 120, and Apply both sets
            // Application.targetFrameRate and writes "MaxFPS = 120" into client.cfg.
            run.Do("click MaxFPSNext");
            run.Do("click FilmGrainNext");
            run.Do("click Apply");

            Assert.Equal(120, Application.targetFrameRate);
            string cfg = File.ReadAllText(Path.Combine(run.DataDir, "client.cfg"));
            Assert.Contains("MaxFPS = 120", cfg);
            // Booleans are written as True/False in client.cfg, while the settings menu shows them
            // as On/Off.
            Assert.Contains("FilmGrain = False", cfg);

            run.Boot();
            Assert.Equal("120", GameRun.Find<Text>("MaxFPSValue").text);
            Assert.Equal("Off", GameRun.Find<Text>("FilmGrainValue").text);
            // FXAA was never touched, so after the reboot it shows its default, On.
            Assert.Equal("On", GameRun.Find<Text>("FXAAValue").text);
        }

        [Fact]
        public void SettingsMissingFromTheFileTakeDefaultsAndStepsWrapAround()
        {
            using var run = new GameRun();
            // A file holding only the [Video] section and MaxFPS; every other key falls back to
            // its default, as FilmGrain does on the next lines.
            File.WriteAllText(Path.Combine(run.DataDir, "client.cfg"), "[Video]\nMaxFPS = 144\n");
            run.Boot();
            Assert.Equal("144", GameRun.Find<Text>("MaxFPSValue").text);
            Assert.Equal("On", GameRun.Find<Text>("FilmGrainValue").text);

            run.Do("click Settings");
            run.Do("click MaxFPSNext");
            // Steps wrap: 144 is the last value, so Next goes to 30, the first, and Prev from 30
            // goes back to 144.
            Assert.Equal("30", GameRun.Find<Text>("MaxFPSValue").text);
            run.Do("click MaxFPSPrev");
            Assert.Equal("144", GameRun.Find<Text>("MaxFPSValue").text);
        }

        [Fact]
        public void InputMethodTogglesTheGamepadSetting()
        {
            using var run = new GameRun();
            run.Do("click Settings");
            // One click switches the input method to gamepad and relabels the button "Gamepad".
            run.Do("click InputMethod");
            Assert.True(Settings.useGamepad);
            Assert.Equal("Gamepad", GameRun.Find<Text>("InputMethod").text);
            // Player one's left bumper flips the same setting back, so the item steps with the pad
            // as well as with the mouse.
            run.Do("press LB_1");
            Assert.False(Settings.useGamepad);
        }

        [Fact]
        public void LoadoutChoicesWrapAroundAndAreSavedAndLoaded()
        {
            using var run = new GameRun();
            run.Do("click Loadout");
            run.Do("click PrimaryP1");
            // Once a slot is picked, the bumpers step through its list and wrap: LB from Rifle,
            // the first weapon, goes to SMG, the last one, and RB goes back to Rifle.
            run.Do("press LB_1");
            Assert.Equal("SMG_ui", SpriteOf("PrimaryP1"));
            run.Do("press RB_1");
            Assert.Equal("Rifle_ui", SpriteOf("PrimaryP1"));
            // A second RB moves one past Rifle to Shotgun, which is the value saved below.
            run.Do("press RB_1");
            run.Do("click GrenadeP1");
            // One RB step takes the grenade from index 0 to index 1, shown as Implosion_ui and
            // saved as the int 1.
            run.Do("press RB_1");
            run.Do("click SaveLoadout");
            // SaveLoadout returns to the main menu; this press checks that the bumpers change no
            // slot there.
            run.Do("press RB_1");   // in the main menu no slot steps
            Assert.Equal("Implosion_ui", SpriteOf("GrenadeP1"));

            Assert.Equal("Shotgun", PlayerPrefs.GetString("primaryWeaponP1"));
            // The secondary slot was never touched and is still saved, with Lasergun, the first of
            // its list.
            Assert.Equal("Lasergun", PlayerPrefs.GetString("secondaryWeaponP1"));
            Assert.Equal(1, PlayerPrefs.GetInt("grenadeP1"));

            run.Boot();
            Assert.Equal("Shotgun_ui", SpriteOf("PrimaryP1"));
            Assert.Equal("Implosion_ui", SpriteOf("GrenadeP1"));
        }

        [Fact]
        public void PowerUpsArePickedBySlotOrRandomizedAndSaved()
        {
            using var run = new GameRun();
            run.Do("click PowerUps");
            run.Do("click SlotT1_0");
            // While a tier-1 slot is open, powerup_speed is listed but cannot be clicked.
            Assert.False(Object.FindObjectsOfType<Button>().First(b => b.name == "powerup_speed").interactable);
            run.Do("click powerup_health");
            // Picking a power-up stores its id under "powerupT<tier>_<slot>" at once, with no
            // separate save.
            Assert.Equal("powerup_health", PlayerPrefs.GetString("powerupT1_0"));

            run.Do("click Randomize");
            // Randomize fills every slot: three different tier-1 ids from Host.PowerUps.Tier1, two
            // different tier-2 ids and one tier-3 id.
            string[] tier1 = Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetString("powerupT1_" + i)).ToArray();
            Assert.Equal(3, tier1.Distinct().Count());
            Assert.All(tier1, id => Assert.Contains(id, Host.PowerUps.Tier1));
            Assert.NotEqual(PlayerPrefs.GetString("powerupT2_0"), PlayerPrefs.GetString("powerupT2_1"));
            Assert.Contains(PlayerPrefs.GetString("powerupT3_0"), Host.PowerUps.Tier3);

            run.Boot();
            // After a reboot each slot's second child is named after the saved id and shows the
            // sprite of the same name.
            Transform slot = GameObject.Find("SlotT1_0").transform.GetChild(1);
            Assert.Equal(tier1[0], slot.name);
            Assert.Equal(tier1[0], slot.GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void PlayLoadsThePickedLevelAndContinueNeedsASave()
        {
            using var run = new GameRun();
            run.Do("click Play");
            run.Do("click OnePlayer");
            run.Do("click Continue");
            // With no save, Continue loads nothing and scene 0, the menu, stays loaded.
            Assert.Equal(0, Application.loadedLevel);

            run.Do("click Survival_ForestCamp");
            run.Do("click Play");
            Assert.Equal("Survival_ForestCamp", Application.loadedLevelName);
            // The loading screen survives the level change and hides itself one frame later.
            Assert.True(MainMenu.loadingScreen.activeSelf);   // over the new level for its first frame
            run.Do("frames 1");
            Assert.False(MainMenu.loadingScreen.activeSelf);
        }

        [Fact]
        public void TheComboBoxTestScreenHoldsElevenItems()
        {
            using var run = new GameRun();
            run.Do("click Settings");
            run.Do("click ComboBoxTest");
            // Counts every Text under "Items"; the screen has eleven, and the last one reads
            // "Prefabs".
            Text[] items = GameObject.Find("Items").GetComponentsInChildren<Text>();
            Assert.Equal(11, items.Length);
            Assert.Equal("Prefabs", items[10].text);
        }
    }
}
