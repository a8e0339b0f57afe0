/*
 * Plays the carnival and alienship survival levels through the menu, and one door in the
 * Graveyard. Start clicks through to a level and returns the GameRun, which the caller disposes.
 * Walk moves along one axis for a given time and then stops. Aim turns a ground point into a mouse
 * position for the top-down camera. The tests then check the rides, the levers and the generator
 * that powers them, the carnival spawners' points, the portals' opening, health and spawning, and
 * the boss intro.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RideAndPortalTests
    {
        /// <summary>One player into the level so named, from the menu.</summary>
        static GameRun Start(string level)
        {
            var run = new GameRun();
            // Waits before the clicks, as the other menu-driven starts do.
            run.Do("wait 1.1");
            foreach (string button in new[] { "Play", "OnePlayer", level, "Play" }) run.Do("click " + button);
            return run;
        }

        static AlienshipSpawner[] OpenPortals() { return UnityEngine.Object.FindObjectsOfType<AlienshipSpawner>(); }

        static void Walk(GameRun run, string axis, int way, float seconds)
        {
            run.Do("axis " + axis + " " + way);
            // Seconds are written with the invariant culture so the decimal point is always '.',
            // whatever the machine's locale.
            run.Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
            run.Do("axis " + axis + " 0");
        }

        /// <summary>The mouse on the ground point, for the top-down camera (60 degrees high on a 1080 high screen).</summary>
        static void Aim(GameRun run, Vector3 at)
        {
            Vector3 cam = Camera.main.transform.position;
            // Half of the 1080-pixel screen height spans cam.y × tan 30° ground units: with the
            // camera 10 high that is 5.77 units, about 0.0107 units per pixel.
            float unitsPerPixel = cam.y * (float)Math.Tan(Math.PI / 6) / 540f;
            // Offsets from the camera are turned into pixels from the centre (960, 540); a point 2
            // units further in z lands near pixel y 727 when the camera is 10 high.
            run.Do("mouse " + (int)(960 + (at.x - cam.x) / unitsPerPixel) + " " + (int)(540 + (at.z - cam.z) / unitsPerPixel));
        }

        [Fact]
        public void LeversTurnAfterOneAndAHalfSecondsOnThemPowerRidesThatSpinDropPowerUpsAndHurtBoostTheirSpawnersAndTheGeneratorStopsAllWithin40To59Seconds()
        {
            using var run = Start("Survival_Carnival");
            run.Do("wait 1");
            var rides = UnityEngine.Object.FindObjectOfType<CarnivalSpawnerShit>();
            var manager = UnityEngine.Object.FindObjectOfType<CarnivalSpawnerManager>();
            Player player = UnityEngine.Object.FindObjectOfType<Player>();
            Walk(run, "Horizontal", 1, 0.55f);   // onto the generator's lever, 4 right
            Assert.NotNull(GameObject.Find("generatorPrompt"));
            // At 1.3 s on the lever the generator is still off; 0.4 s later, past 1.5 s, it is on.
            run.Do("wait 1.3");
            Assert.False(rides.generatorOn);
            run.Do("wait 0.4");
            // When power came on, used below to time how long the generator lasts.
            float on = Time.timeSinceLevelLoad;
            Assert.True(rides.generatorOn && rides.generator.GetComponent<AudioSource>().enabled);
            Assert.All(rides.lights, l => Assert.True(l.activeSelf));

            Walk(run, "Horizontal", -1, 0.57f);
            Walk(run, "Vertical", 1, 0.6f);   // the twister's, 4 ahead
            run.Do("wait 1.7");
            Walk(run, "Vertical", 1, 0.9f);   // into the path of its car
            run.Do("wait 4");
            Assert.Equal("Car", player.lastAttacker);
            // A hit from the twister's car costs between 1 and 10 health.
            Assert.InRange(player.health, 90f, 99f);

            Walk(run, "Vertical", -1, 1.5f);
            Walk(run, "Horizontal", -1, 0.6f);   // the ferris wheel's, 4 left
            run.Do("wait 1.7");
            // The ferris wheel's lever drops three power-ups under DropPoint objects.
            Assert.Equal(3, ObjectPoolList.current.powerUpPool.objects.Count(p => p.activeSelf && p.transform.parent.name.StartsWith("DropPoint")));
            float wheel = rides.ferriswheel.transform.GetChild(0).eulerAngles.z;
            run.Do("wait 0.5");
            // The wheel turns 10 degrees every half second, checked to one decimal place.
            Assert.Equal(10f, rides.ferriswheel.transform.GetChild(0).eulerAngles.z - wheel, 1);
            // The levers of the generator, twister and ferris wheel are on; the fourth is not.
            Assert.Equal(new[] { true, true, true, false }, UnityEngine.Object.FindObjectsOfType<CarnivalLever>().Select(l => l.mySpawner.leverOn));
            int[] banked = manager.spawnerPoints.ToArray();
            Assert.All(banked, p => Assert.Equal(8, p));   // the starting points kept while no enemy type has joined
            // Steps frame by frame, up to 900 frames, until the spawners' points change.
            for (int i = 0; i < 900 && manager.spawnerPoints.SequenceEqual(banked); i++) run.Do("frames 1");   // the refill at 30 s
            // Each spawner gains 4 points, or 6 when its lever is on; 8 + 6 = 14 and 8 + 4 = 12.
            Assert.Equal(UnityEngine.Object.FindObjectsOfType<CarnivalSpawner>().Select(sp => 8 + (sp.leverOn ? 6 : 4)), manager.spawnerPoints);   // a lever on gives one and a half times 4

            Walk(run, "Horizontal", 1, 0.6f);
            Walk(run, "Vertical", -1, 0.6f);   // the drop ride's, 4 behind; the merry-go-round's switch 4 further
            run.Do("wait 1.7");
            // Shoots the merry-go-round switch at z = -8, which sets the merry-go-round's speed to
            // 150.
            Aim(run, new Vector3(0f, 0f, -8f));
            run.Do("press Fire1");
            run.Do("wait 1");
            Assert.True(rides.xenoblaster.GetComponentInChildren<xenoblasterDrop>().gondola.localPosition.y > 1.5f);
            Assert.Equal(150f, UnityEngine.Object.FindObjectOfType<MerryGoRoundController>().speed);

            // Checks once a second, for at most a minute, whether the generator is still on.
            for (int i = 0; i < 60 && rides.generatorOn; i++) run.Do("wait 1");
            Assert.InRange(Time.timeSinceLevelLoad - on, 40f, 60f);
            // Power off silences the generator and stops it turning, and also stops the wheel, the
            // lights and every lever.
            Assert.False(rides.generator.GetComponent<AudioSource>().enabled || rides.generator.GetComponentInChildren<AutoMoveAndRotate>().enabled);
            Assert.False(rides.ferriswheelOn || rides.ferriswheel.GetComponentInChildren<AutoMoveAndRotate>().enabled || rides.lights.Any(l => l.activeSelf));
            Assert.All(UnityEngine.Object.FindObjectsOfType<CarnivalLever>(), l => Assert.False(l.active || l.mySpawner.leverOn));
            run.Do("wait 4");   // still on the drop ride's lever, which stays off without power
            Assert.All(UnityEngine.Object.FindObjectsOfType<CarnivalLever>(), l => Assert.False(l.active || l.mySpawner.leverOn));
        }

        [Fact]
        public void CuttingTheGeneratorWhileTheTwisterSpinsTurnsOffItsHarm()
        {
            using var run = Start("Survival_Carnival");
            run.Do("wait 1");
            var rides = UnityEngine.Object.FindObjectOfType<CarnivalSpawnerShit>();
            Walk(run, "Horizontal", 1, 0.55f);   // the generator's lever, 4 right
            run.Do("wait 1.7");
            Walk(run, "Horizontal", -1, 0.57f);
            Walk(run, "Vertical", 1, 0.6f);   // the twister's, 4 ahead
            run.Do("wait 1.7");
            Walk(run, "Vertical", -1, 0.6f);
            run.Do("wait 5");
            collisionDamage harm = rides.xenotwister.GetComponentInChildren<collisionDamage>();
            Assert.True(rides.xenotwisterOn && harm.enabled && harm.damage > 0f);
            Walk(run, "Horizontal", 1, 0.57f);   // the generator's lever again
            // Waits up to 300 frames for stepping on the lever again to cut the power.
            for (int i = 0; i < 300 && rides.generatorOn; i++) run.Do("frames 1");
            run.Do("wait 0.5");   // the twister winds down
            // The twister still turns while it winds down, but its collision damage is already
            // off.
            Assert.True(rides.xenotwister.GetComponentInChildren<AutoMoveAndRotate>().enabled);
            Assert.False(harm.enabled);
            Assert.True(harm.damage >= 0f);
        }

        [Fact]
        public void APortalShotDownClosesAnotherOpensTwelveSecondsOnTheySpawnAndTheArenaPlaysTheBossIntro()
        {
            using var run = Start("Survival_Alienship");
            run.Do("wait 1");
            Assert.Equal(2, OpenPortals().Length);   // the maximum at the start
            AlienshipSpawner portal = OpenPortals()[0];
            // Holds fire on the first portal for up to 300 frames, until it is shot down.
            Aim(run, portal.transform.position);
            run.Do("hold Fire1");
            for (int i = 0; i < 300 && portal.portalEnabled; i++) run.Do("frames 1");   // shot down
            run.Do("release Fire1");
            // A portal shot down is disabled and also made inactive, so it no longer counts as
            // open.
            Assert.False(portal.portalEnabled || portal.gameObject.activeSelf);
            Assert.Single(OpenPortals());
            run.Do("wait 11.9");   // 10 s and the maximum, 2
            Assert.Single(OpenPortals());
            // At 12.1 s a new portal has opened, while at 11.9 s none had.
            run.Do("wait 0.2");
            Assert.Equal(2, OpenPortals().Length);

            run.Do("wait 45");   // a minute in the zombies come out of the portals
            // Up to 600 frames more until the spawner lists any enemy.
            for (int i = 0; i < 600 && MobileSpawner.current.enemyList.Count == 0; i++) run.Do("frames 1");
            AlienshipSpawner[] open = OpenPortals();
            // At least one enemy is within 3 units of an open portal, so it came out of that
            // portal.
            Assert.Contains(MobileSpawner.current.enemyList, e => open.Any(o => (e.transform.position - o.transform.position).magnitude < 3f));

            PlayerController pc = UnityEngine.Object.FindObjectOfType<PlayerController>();
            Walk(run, "Vertical", 1, 1.6f);   // into the arena, 10 ahead
            // Entering the arena kills every enemy the spawner lists.
            Assert.DoesNotContain(MobileSpawner.current.enemyList, e => !e.GetComponent<Enemy>().dead);
            run.Do("wait 2");
            // During the intro the player can neither act nor be hurt, and the spawner is switched
            // off.
            Assert.False(pc.enabled || MobileSpawner.current.gameObject.activeSelf);
            Assert.True(pc.player.immortal);
            run.Do("wait 7");
            // Nine seconds after entering, control and spawning come back with the saucers, the
            // circle shooter and the boss music.
            Assert.True(pc.enabled && MobileSpawner.current.gameObject.activeSelf);
            Assert.True(GameObject.Find("Saucers").GetComponentInChildren<Ufo>(true).active);
            Assert.NotNull(GameObject.Find("CircleShooterSaucer"));
            Assert.Equal("boss_music", Camera.main.GetComponent<AudioSource>().clip.name);
        }

        [Fact]
        public void TwoPortalsAreOpenAtTheStartAndOneMoreWithMoreHealthAfterEachOfTheFirstTwoMinutes()
        {
            using var run = Start("Survival_Alienship");
            // An empty intro list means no enemy types join, so only portals appear.
            UnityEngine.Object.FindObjectOfType<AlienshipSpawnerManager>().enemyIntroTimes = new EnemyIntroTimes[0];   // portals alone
            run.Do("wait 59");
            Assert.Equal(new[] { 300f, 300f }, OpenPortals().Select(p => p.GetComponent<Entity>().health));
            run.Do("wait 2");
            // The third portal opens at one minute with 350 health, 50 more than the first two;
            // the order is sorted because the find order is not fixed.
            Assert.Equal(new[] { 300f, 300f, 350f }, OpenPortals().Select(p => p.GetComponent<Entity>().health).OrderBy(h => h));
            run.Do("wait 60");
            // The fourth portal at two minutes has 400 health, 50 more again.
            Assert.Equal(new[] { 300f, 300f, 350f, 400f }, OpenPortals().Select(p => p.GetComponent<Entity>().health).OrderBy(h => h));
        }

        [Fact]
        public void PortalsKeepTheirPointsUntilTheZombiesJoin()
        {
            using var run = Start("Survival_Alienship");
            // Immortal, so the player survives the 89.5 s while the zombies gather.
            UnityEngine.Object.FindObjectOfType<Player>().immortal = true;
            run.Do("wait 89.5");
            // three portals open by then, each spending its 16 points (8 at the start, 4 at each half minute) on one-point zombies
            Assert.Equal(48, MobileSpawner.current.enemyList.Count);
        }

        [Fact]
        public void ADoorSetPast270DegreesSwingsAQuarterTurnOpenAndStops()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            // A copy of the level's door, placed at 300 degrees, which is past 270.
            var door = (Door)UnityEngine.Object.Instantiate(GameRun.Find<Door>("Door"), new Vector3(-8f, 0f, 12f), Quaternion.Euler(0f, 300f, 0f));
            run.Do("frames 1");
            // The damage sets the door swinging.
            door.TakeDamage(40f);
            run.Do("wait 3");
            // A quarter turn on from 300 comes to 390, which reads as 30; rounded to whole
            // degrees.
            Assert.Equal(30f, door.transform.eulerAngles.y, 0);
            run.Do("wait 1");
            // A second later it is still at 30, so the door has stopped instead of turning
            // further.
            Assert.Equal(30f, door.transform.eulerAngles.y, 0);
        }
    }
}
