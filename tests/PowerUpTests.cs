/*
 * Checks power-up drops, pickups and their timed effects inside the Graveyard level. DropAhead
 * starts the level and drops only the requested ids at a spot 3 units ahead through
 * PowerUpSystem.CheckForDrop. WalkIn then moves the player forward far enough to pick them up. The
 * tests look at the Player's flags, its powerUps list and the icons in Powerup_GUI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PowerUpTests
    {
        /// <summary>In the Graveyard, the power-up system drops the given power-up 3 ahead (as a kill's drop does).</summary>
        static Player DropAhead(GameRun run, params string[] ids)
        {
            PlayerTests.StartLevel(run);
            PowerUpSystem system = PowerUpSystem.current;
            // With the tier-2 list empty and tier-3 null, tier 1 holds only the requested
            // power-up, so a forced check can drop nothing else.
            system.selectedT2 = new GameObject[0];
            system.selectedT3 = null;
            var spot = new GameObject("DropSpot").transform;
            foreach (string id in ids)
            {
                system.selectedT1 = new[] { system.powerUpList.First(p => p.name == id) };
                // Reset before every drop so each requested id lands on the same point.
                spot.position = new Vector3(0f, 0f, 3f);
                // The last argument forces a drop; the drop-rate test calls the same method
                // without it and gets chance-based drops.
                system.CheckForDrop(spot, 1, true);
            }
            // The one Player of a single-player level.
            return Object.FindObjectOfType<Player>();
        }

        static void WalkIn(GameRun run)
        {
            run.Do("axis Vertical 1");
            // 0.6 s of walking covers the 3 units to the drops.
            run.Do("wait 0.6");
            run.Do("axis Vertical 0");
        }

        [Theory]
        [InlineData("Rifle", 3)]
        [InlineData("Shotgun", 5)]
        [InlineData("SMG", 2)]
        public void APickedBulletUpgradeRunsItsTimeWithItsIconThenTheGunIsRestored(string gunName, int upgradedRounds)
        {
            using var run = new GameRun();
            PlayerPrefs.SetString("primaryWeaponP1", gunName);
            Player player = DropAhead(run, "powerup_bullet");
            Gun gun = player.pc.primaryGun;
            // A tuple of the fields the upgrade changes, so that one Equal later shows every one
            // of them was put back.
            var before = (gun.spread, gun.roundsPerShot, gun.gunType, gun.secondsBetweenShots, gun.damage);
            WalkIn(run);

            Assert.False(Object.FindObjectsOfType<PowerUpPicker>().Any());
            Assert.Equal(new[] { "powerup_bullet" }, player.powerUps);
            Assert.True(player.bulletUpgrade);
            // The upgraded rounds per shot depend on the gun: 3 for Rifle, 5 for Shotgun and 2 for
            // SMG.
            Assert.Equal(upgradedRounds, gun.roundsPerShot);
            Assert.Single(player.powerupGUI.timedPowerups);

            // Ten seconds is enough for the upgrade to run out, its id and icon go, and the tuple
            // matches again.
            run.Do("wait 10");
            Assert.False(player.bulletUpgrade);
            Assert.Empty(player.powerUps);
            Assert.Equal(before, (gun.spread, gun.roundsPerShot, gun.gunType, gun.secondsBetweenShots, gun.damage));
            Assert.Empty(player.powerupGUI.timedPowerups);
        }

        [Fact]
        public void AtMostFiveTimedPowerUpsWaitWithTheirIcons()
        {
            using var run = new GameRun();
            // Six shields are dropped, but only five are held and only five icons are queued.
            Player player = DropAhead(run, "powerup_shield", "powerup_shield", "powerup_shield", "powerup_shield", "powerup_shield", "powerup_shield");
            WalkIn(run);
            Assert.Equal(5, player.powerUps.Count);
            Assert.Equal(5, player.powerupGUI.timedPowerups.Count);
        }

        [Fact]
        public void HeldPowerUpsMakeDropsRarer()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            PowerUpSystem system = PowerUpSystem.current;
            Powerup_GUI gui = Object.FindObjectOfType<Powerup_GUI>();
            var spot = new GameObject("DropSpot").transform;
            System.Func<int> drops = () =>
            {
                // 300 chance-based checks at one spot; each check that drops activates a pooled
                // object.
                for (int i = 0; i < 300; i++) system.CheckForDrop(spot, 1);
                int n = system.powerUpPool.objects.Count(o => o.activeSelf);
                // Every pooled drop is switched off again, so the second count starts from
                // nothing.
                system.powerUpPool.objects.ForEach(o => o.SetActive(false));
                return n;
            };
            int withNone = drops();
            // Five placeholder icons stand for five held timed power-ups, which is what the drop
            // chance reads.
            for (int i = 0; i < 5; i++) gui.timedPowerups.Add(new GameObject("held"));
            int withFive = drops();
            Assert.InRange(withNone, 25, 42);
            // For example, 34 drops with none held allows at most 27 with five held.
            Assert.True(withFive < withNone * 0.8f, withFive + " drops with five held, " + withNone + " with none");
        }

        [Fact]
        public void TimedPowerUpsQueueAndTheirEffectsEndWithThem()
        {
            using var run = new GameRun();
            Player player = DropAhead(run, "powerup_cyclone", "powerup_shield");
            WalkIn(run);
            Assert.Equal(new[] { "powerup_cyclone", "powerup_shield" }, player.powerUps);
            Assert.True(player.cyclone);
            // Timed power-ups queue: the shield waits in the list until the cyclone ends.
            Assert.False(player.shield);
            Assert.NotNull(player.GetComponentInChildren<Cyclone>());

            MobileSpawner.current.spawnForever = false;
            Enemy zombie = EnemyTests.Spawn("BasicZombie", player.transform.position + new Vector3(0f, 0f, 5f));
            Rigidbody body = zombie.GetComponent<Rigidbody>();
            // The zombie stays kinematic until the cyclone throws it; the loop gives up after 120
            // frames.
            for (int i = 0; i < 120 && body.isKinematic; i++) run.Do("frames 1");   // it walks into the cyclone
            float thrownAt = (zombie.transform.position - player.transform.position).magnitude;
            run.Do("wait 0.5");
            Assert.True((zombie.transform.position - player.transform.position).magnitude > thrownAt + 0.05f);   // thrown back
            // By 0.5 s after the throw it has landed and stopped.
            Assert.Equal(Vector3.zero, body.velocity);   // and stopped by the ground

            // Nine seconds later the cyclone has ended and its child object is gone; the queued
            // shield now runs and makes the player immortal.
            run.Do("wait 9");
            Assert.False(player.cyclone);
            Assert.Null(player.GetComponentInChildren<Cyclone>());
            Assert.True(player.shield);
            Assert.True(player.immortal);
            run.Do("wait 10");
            Assert.False(player.shield);
            // Ending the shield also removes its spawned effect from the player.
            Assert.DoesNotContain(player.GetComponentsInChildren<Transform>(), t => t.name == "ShieldEffect(Clone)");
        }

        [Fact]
        public void AnAmmoClipAndItsIconGoTogether()
        {
            using var run = new GameRun();
            Player player = DropAhead(run, "powerup_fireammo");
            WalkIn(run);
            Gun rifle = player.pc.primaryGun;
            Assert.Single(rifle.ammoClips);
            Assert.Single(player.powerupGUI.bulletPowerups);
            // The clip holds one full magazine of the gun's rounds, and the clip and its icon are
            // added together.
            Assert.Equal(rifle.ammoPerMag, rifle.ammoClips[0].GetAmmoCount());

            run.Do("mouse 960 300");
            // Six seconds of firing use up the clip, and the clip and its icon are removed
            // together.
            run.Do("hold Fire1");
            run.Do("wait 6");
            run.Do("release Fire1");
            Assert.Empty(rifle.ammoClips);
            Assert.Empty(player.powerupGUI.bulletPowerups);
        }

        [Fact]
        public void AHealthPackHealsAHurtPlayerAndIsUsedUp()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            Player player = Object.FindObjectOfType<Player>();
            // This spot is near the level's health pack; walking over it at full health leaves the
            // pack where it is.
            player.transform.position = new Vector3(-6f, 0f, 2f);
            run.Do("axis Vertical 1");
            run.Do("wait 0.3");
            Assert.True(GameObject.Find("HealthPack"));

            player.transform.position = new Vector3(-6f, 0f, 2f);
            // Back on the spot with 40 health, the player picks the pack up: 40 + 50 = 90, and the
            // pack disappears.
            player.health = 40f;
            run.Do("wait 0.3");
            run.Do("axis Vertical 0");
            Assert.Equal(90f, player.health);
            Assert.Null(GameObject.Find("HealthPack"));
        }
    }
}
