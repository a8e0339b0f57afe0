/*
 * Starts levels straight from the menu scene and checks a player's first moments in them: the
 * saved loadout and video settings, shooting, punching, grenades, ammo recharge and reload,
 * dashing, and how players are matched to mouse or pads. StartLevel runs the pad commands first
 * and gives the menu's poll time to see them, then sets the Settings statics and loads the level.
 * The other tests rely on that order, and PowerUpTests and RideAndPortalTests call it as well.
 * Player(n) picks a PlayerController by its Player1 flag.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        /// <summary>From the menu (pads given by the commands, polled by the menu) into the level (the Graveyard unless said), as one player or two.</summary>
        internal static void StartLevel(GameRun run, string padCommands = "", bool coop = false, bool gamepad = false, int level = 1)
        {
            // Commands are separated by ';' and empty pieces are skipped, so the default "" runs
            // none and "pad 1 connect;pad 3 connect" runs two.
            foreach (string command in padCommands.Split(';').Where(c => c.Length > 0)) run.Do(command);
            // Just over a second, so at least one poll of the menu sees the pads before the level
            // is loaded.
            run.Do("wait 1.1");
            // The Settings statics are set directly, without the menu, and have to be in place
            // before the load so the new level's players read them.
            Settings.singleplayerMode = !coop;
            Settings.useGamepad = gamepad;
            PlayerLoop.LoadSceneNow(level);
            // One frame lets the new level's start code run, which creates the players and their
            // guns.
            run.Do("frames 1");
        }

        static PlayerController Player(int n)
        {
            // First throws when no matching controller exists, for example when asking for player
            // 2 in a one-player level.
            return Object.FindObjectsOfType<PlayerController>().First(pc => pc.Player1 == (n == 1));
        }

        [Fact]
        public void LevelStartsWithTheSavedLoadoutAndVideoSettings()
        {
            using var run = new GameRun();
            PlayerPrefs.SetString("primaryWeaponP1", "SMG");
            PlayerPrefs.SetString("secondaryWeaponP1", "Minigun");
            PlayerPrefs.SetInt("grenadeP1", 2);
            File.WriteAllText(Path.Combine(run.DataDir, "client.cfg"), "[Video]\nMaxFPS = 30\nFilmGrain = False\nFXAA = True\n");
            StartLevel(run);

            PlayerController pc = Player(1);
            Assert.Equal(Vector3.zero, pc.transform.position);
            Assert.True(pc.MouseAndKeyboard);
            Assert.Equal("SMG(Clone)", pc.currentGun.name);
            Assert.False(pc.secondaryGun.gameObject.activeSelf);
            Assert.Equal("Minigun(Clone)", pc.secondaryGun.name);
            // The icon at index 2 matches the saved grenadeP1 of 2.
            Assert.True(GameGUI.current.playerHud1.grenadeIcons[2].gameObject.activeSelf);
            // The HUD shows 40 rounds for the saved SMG.
            Assert.Equal("40", GameGUI.current.playerHud1.ammo.text);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.False(Camera.main.GetComponent<NoiseAndGrain>().enabled);
            Assert.True(Camera.main.GetComponent<Antialiasing>().enabled);
        }

        [Fact]
        public void PlayerShootsPunchesAndThrowsAGrenade()
        {
            using var run = new GameRun();
            StartLevel(run);
            PlayerController pc = Player(1);
            // The stone stands 8 units ahead of the spawn point at the origin.
            Entity stone = GameRun.Find<Entity>("Gravestone");   // 8 ahead

            // The centre of a 1920 by 1080 screen, so the aim points straight ahead.
            run.Do("mouse 960 540");   // aim ahead
            run.Do("press Fire1");
            run.Do("wait 0.2");
            // One shot uses one of the 30 rounds and leaves the stone at 75 health.
            Assert.Equal(29, pc.currentGun.currentAmmoInMag);
            Assert.Equal(75f, stone.health);

            run.Do("axis Vertical 1");
            run.Do("wait 1.5");   // up to the stone, which stops the player
            // The stone stops the player just short of z = 8.
            Assert.InRange(pc.transform.position.z, 7f, 7.3f);
            run.Do("axis Vertical 0");
            run.Do("press Melee");
            run.Do("wait 0.1");
            // One punch takes 50: from 75 to 25.
            Assert.Equal(25f, stone.health);

            run.Do("axis Vertical -1");
            run.Do("wait 0.5");
            run.Do("axis Vertical 0");
            run.Do("press Grenade");
            run.Do("wait 1");
            Assert.True(stone.dead);
            Assert.Empty(Object.FindObjectsOfType<GrenadeObject>());
            // The explosion's sound is still playing after the grenade object has gone, so the
            // sound must live outside that object.
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "explosion");   // the blast is heard past the grenade
        }

        [Fact]
        public void ARechargingGunRefillsFromItsShotNotFromTheTimeItSatFull()
        {
            using var run = new GameRun();
            StartLevel(run);
            Gun rifle = Player(1).currentGun;
            rifle.rechargingAmmo = true;
            // With 0.5 s per round, a single round missing is refilled half a second after the
            // shot.
            rifle.secondsPerAmmo = 0.5f;

            run.Do("mouse 960 540");
            run.Do("press Fire1");
            run.Do("wait 1.2");
            Assert.Equal(30, rifle.currentAmmoInMag);
            // Three idle seconds with a full magazine; the next shot has to wait its own 0.5 s
            // instead of being refilled at once from this time.
            run.Do("wait 3");   // full, idle
            run.Do("press Fire1");
            run.Do("wait 0.5");
            Assert.Equal(29, rifle.currentAmmoInMag);
            // 0.5 + 0.6 = 1.1 s after the shot, so more than the 0.5 s the round needs.
            run.Do("wait 0.6");
            Assert.Equal(30, rifle.currentAmmoInMag);
        }

        [Fact]
        public void WithNothingSavedOrAnUnknownNameTheFirstOfEachListIsTaken()
        {
            using var run = new GameRun();
            // A name that is not in the list counts as nothing saved, so Lasergun, the first
            // secondary, is taken.
            PlayerPrefs.SetString("secondaryWeaponP1", "Bazooka");
            StartLevel(run);

            PlayerController pc = Player(1);
            Assert.Equal("Rifle(Clone)", pc.primaryGun.name);
            Assert.Equal("Lasergun(Clone)", pc.secondaryGun.name);
            Assert.Equal(0, pc.selectedGrenade);
        }

        [Fact]
        public void ReloadTakesWhatAShortReserveHoldsAfterReloadSpeed()
        {
            using var run = new GameRun();
            StartLevel(run);
            Gun rifle = Player(1).currentGun;   // 30 a magazine, 1.5 s to reload
            rifle.currentAmmoInMag = 2;
            rifle.totalAmmo = 4;

            run.Do("press Reload");
            // One of the 1.5 s has passed and the magazine still holds 2: ammo only moves when the
            // reload finishes.
            run.Do("wait 1");
            Assert.Equal(2, rifle.currentAmmoInMag);
            run.Do("wait 0.6");
            Assert.False(rifle.reloading);
            Assert.Equal(6, rifle.currentAmmoInMag);   // what was in it stays, the reserve fills what it can
            // 2 + 4 = 6; the reserve was short of the 28 needed to fill the magazine, so it all
            // went in and now holds 0.
            Assert.Equal(0, rifle.totalAmmo);

            run.Do("press Reload");
            // With an empty reserve a reload does not start at all.
            Assert.False(rifle.reloading);
        }

        [Fact]
        public void EachPlayerHasThreeDashSlotsThatCoolDownAndChargesGoFirst()
        {
            using var run = new GameRun();
            StartLevel(run, "pad 1 connect", coop: true);
            PlayerController p1 = Player(1);
            playerHUD hud1 = GameGUI.current.playerHud1, hud2 = GameGUI.current.playerHud2;

            // Three dashes 0.3 s apart use up player one's three slots.
            for (int i = 0; i < 3; i++)
            {
                run.Do("press Dash");
                run.Do("wait 0.3");
            }
            Vector3 spent = p1.transform.position;
            run.Do("press Dash");
            run.Do("wait 0.3");
            // A fourth dash with no slot left does not move the player.
            Assert.Equal(spent, p1.transform.position);
            Assert.All(hud1.dashGlows, glow => Assert.False(glow.enabled));

            // Player two, on pad 1, dashes once, which uses its first slot and leaves its second
            // one lit.
            run.Do("pad 1 button A");
            run.Do("frames 2");
            Assert.False(hud2.dashGlows[0].enabled);   // player 1 leaves player 2's slots alone
            Assert.True(hud2.dashGlows[1].enabled);

            // Within five seconds all of player one's spent slots cool down and light up again.
            run.Do("wait 5");
            Assert.All(hud1.dashGlows, glow => Assert.True(glow.enabled));

            p1.chargesLeft = 1;
            // A dash with a charge left spends the charge first, so slot 0 stays lit.
            run.Do("press Dash");
            Assert.True(p1.charging);
            Assert.Equal(0, p1.chargesLeft);
            Assert.True(hud1.dashGlows[0].enabled);
        }

        [Theory]
        [InlineData("pad 2 connect", true, false, "mouse|pad1 Two")]
        [InlineData("pad 1 connect;pad 3 connect", true, true, "pad1 One|pad2 Three")]
        [InlineData("", false, true, "mouse")]   // gamepad chosen, none found
        public void DevicesAreAssignedAsGameEngineSays(string pads, bool coop, bool gamepad, string devices)
        {
            using var run = new GameRun();
            StartLevel(run, pads, coop, gamepad);

            // "mouse" for keyboard and mouse; otherwise "pad1 " or "pad2 " from the GamePad1 flag,
            // followed by the playerIndex text.
            string Device(PlayerController pc) => pc.MouseAndKeyboard ? "mouse" : (pc.GamePad1 ? "pad1 " : "pad2 ") + pc.playerIndex;
            // Only player 1 is asked for in single player, because Player(2) would throw there.
            Assert.Equal(devices, string.Join("|", new[] { 1, 2 }.Take(coop ? 2 : 1).Select(n => Device(Player(n)))));
        }
    }
}
