/*
 * Tests for the levels' own features: the Graveyard's rising tombs, the ForestCamp torches and
 * their waves, and the City's endless road with its distance score and world shift. The helpers
 * find a tomb by its x, a torch's HUD meter, and the positions of enemies and pooled cars relative
 * to the player. Each test loads a level through PlayerTests.StartLevel and then steps time with
 * "wait" or single frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>The Graveyard's tomb standing at that x: the raisers are at (16, 16) and (-18, 14).</summary>
        static GameObject Tomb(float x)
        {
            // The x is compared exactly. FirstOrDefault gives null when no tomb stands there.
            return Object.FindObjectsOfType<Switch>().Select(s => s.gameObject).FirstOrDefault(t => t.name == "Tomb(Clone)" && t.transform.position.x == x);
        }

        /// <summary>A ForestCamp torch's HUD meter (the second Image of its torch GUI).</summary>
        static Image Meter(string torch)
        {
            // First throws if no torch has that name.
            return Object.FindObjectsOfType<Torch_GUI>().First(t => t.torch.name == torch).GetComponentsInChildren<Image>()[1];
        }

        [Fact]
        public void TombsRiseWakeTheirDeadAndABrokenOneRisesAgain()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            MobileSpawner.current.spawnForever = false;   // only the tombs' dead come
            GameObject tomb = Tomb(16f);
            // A tomb starts buried at y -5. After 7 s it has risen to 0, and its first child, its
            // dead, is active.
            Assert.Equal(-5f, tomb.transform.position.y);
            run.Do("wait 7");
            Assert.Equal(0f, tomb.transform.position.y);
            Assert.True(tomb.transform.GetChild(0).gameObject.activeSelf);

            run.Do("mouse 2456 1569");   // at it
            run.Do("press Fire1");
            run.Do("wait 0.5");
            // A destroyed Unity object compares as false, so the broken tomb is gone. A new one
            // stands at the same x, buried again.
            Assert.False(tomb);
            GameObject next = Tomb(16f);
            Assert.Equal(-5f, next.transform.position.y);
            run.Do("wait 10");
            Assert.Equal(0f, next.transform.position.y);
            // The only enemies are the two from the tomb at -18.
            Assert.Equal(2, MobileSpawner.current.enemyList.Count);   // the other tomb's dead
        }

        [Fact]
        public void ATombBrokenWhileRisingComesBackBuriedAndWakesOnlyOnceRisen()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            MobileSpawner.current.spawnForever = false;
            GameObject tomb = Tomb(16f);
            // This waits, up to 600 frames, until the tomb is above -0.8 while still rising, then
            // breaks it.
            for (int i = 0; i < 600 && tomb.transform.position.y < -0.8f; i++) run.Do("frames 1");
            run.Do("mouse 2456 1569");   // at it
            run.Do("press Fire1");
            run.Do("wait 0.3");
            Assert.False(tomb);
            GameObject next = Tomb(16f);
            for (int i = 0; i < 600; i++)
            {
                run.Do("frames 1");
                // On no frame may the new tomb's dead be active while the tomb is still below 0.
                Assert.False(next.transform.GetChild(0).gameObject.activeSelf && next.transform.position.y < 0f);
            }
            Assert.Equal(0f, next.transform.position.y);
            Assert.True(next.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void TorchesBurnDownAStoodAtOneRefillsADeadOneDimsTheSunAndRaisesItsWaves()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run, level: 2);
            Object.FindObjectOfType<Player>().immortal = true;   // the waves come at once
            var manager = Object.FindObjectOfType<ForestcampSpawnerManager>();
            run.Do("axis Horizontal 1");   // to the east torch, 6 to the right
            run.Do("wait 0.8");
            run.Do("axis Horizontal 0");
            float east = Meter("TorchEast").fillAmount, north = Meter("TorchNorth").fillAmount;
            run.Do("wait 1");
            // In one second the stood-at torch gains 4/60 and another loses 1/60. For example, 0.5
            // becomes about 0.5667 and 0.5 becomes about 0.4833.
            Assert.Equal(east + 4f / 60f, Meter("TorchEast").fillAmount, 4);
            Assert.Equal(north - 1f / 60f, Meter("TorchNorth").fillAmount, 4);

            run.Do("wait 15");   // the south torch (15 s) is out
            Assert.Equal(0f, Meter("TorchSouth").fillAmount);
            // With one torch out, the sun's intensity is between 0.8 and 0.81.
            Assert.InRange(manager.sun.intensity, 0.8f, 0.81f);
            while (manager.spawnerPoints.All(p => p == 0)) run.Do("frames 1");   // the 30 s raise
            Assert.Equal(new[] { 4, 4, 4, 6 }, manager.spawnerPoints);   // the dead south torch's 1.5 times
        }

        [Fact]
        public void InCoopATorchRefillsASecondASecondAndTwiceThatWithBothPlayersAtIt()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run, "pad 1 connect", coop: true, level: 2);
            run.Do("pad 1 stick L 1 0");   // player 2 (starting 1 to the right) to the east torch, 6 to the right
            run.Do("wait 0.75");
            run.Do("pad 1 stick L 0 0");
            Image east = Meter("TorchEast");
            float fill = east.fillAmount;
            run.Do("wait 1");
            // With one player at the torch, it gains 1/60 in a second.
            Assert.Equal(fill + 1f / 60f, east.fillAmount, 4);

            run.Do("axis Horizontal 1");   // player 1 too
            run.Do("wait 0.8");
            run.Do("axis Horizontal 0");
            fill = east.fillAmount;
            run.Do("wait 1");
            // With both players at the torch, it gains 2/60 in a second.
            Assert.Equal(fill + 2f / 60f, east.fillAmount, 4);
        }

        [Fact]
        public void TheCityRoadRunsOnEnemyTypesJoinByDistanceAndTheDistanceIsScored()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run, level: 3);
            Player player = Object.FindObjectOfType<Player>();
            var road = Object.FindObjectOfType<QuadPlacer>();
            run.Do("axis Horizontal 1");
            run.Do("wait 11");
            run.Do("axis Horizontal 0");
            // Eleven seconds of running cover 60 to 70 of road. The HUD shows the distance
            // rounded.
            Assert.InRange(road.totalDistanceTravelled, 60f, 70f);
            Assert.Equal("Distance: " + Mathf.Round(road.totalDistanceTravelled), GameRun.Find<Text>("TopWave").text);
            Assert.Equal(new[] { "BasicZombie", "Charger" },
                Object.FindObjectOfType<EndlessSpawner>().enemyIntroMeters.Where(m => m.added).Select(m => m.enemyPrefab.name));

            player.TakeDamage(150f);
            run.Do("wait 12");
            // After a death, the score screen has a Distance bonus panel equal to the rounded
            // distance.
            Assert.Contains(Object.FindObjectsOfType<ScorePanel>(),
                p => p.text.text == "Distance bonus" && p.value.text == Mathf.RoundToInt(road.totalDistanceTravelled).ToString());
        }

        [Fact]
        public void AnyOfTheRoadsFourPooledPiecesCanBeLaid()
        {
            using var run = new GameRun();
            var laid = new HashSet<string>();
            // The level is started twelve times, collecting piece names each time, and all four
            // pieces must turn up.
            for (int i = 0; i < 12; i++)
            {
                PlayerTests.StartLevel(run, level: 3);
                laid.UnionWith(Object.FindObjectOfType<QuadPlacer>().GetComponentsInChildren<EndlessPiece>().Select(p => p.name));
            }
            Assert.Equal(4, laid.Count);
        }

        [Fact]
        public void TheWorldShiftsBackAPieceWithTheEnemiesAndCarsWhereTheyWere()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run, level: 3);
            Transform player = Object.FindObjectOfType<Player>().transform;
            var road = Object.FindObjectOfType<QuadPlacer>();
            List<Vector3> before, after = Around(player);
            float x;
            run.Do("axis Horizontal 1");
            // This steps a frame at a time until x falls by 30 or more in one frame, which is the
            // shift. before then holds the relative positions from the frame just ahead of it.
            do
            {
                (before, x) = (after, player.position.x);
                run.Do("frames 1");
                after = Around(player);
            } while (player.position.x > x - 30f);
            // The player is back at 0 to 1, and the pieces stand at 0 and 60.
            Assert.InRange(player.position.x, 0f, 1f);
            Assert.Equal(new[] { 0f, 60f }, road.GetComponentsInChildren<EndlessPiece>().Select(p => p.transform.position.x).OrderBy(x => x));
            // Over four positions are required, so the match below is not met by an empty list.
            Assert.True(before.Count > 4);
            // Every position from before the shift has one within 0.2 after it.
            Assert.All(before, b => Assert.Contains(after, a => (a - b).magnitude < 0.2f));
        }

        /// <summary>Where the live enemies and the cars out of the pool are, from the player.</summary>
        static List<Vector3> Around(Transform player)
        {
            // This collects the enemies in enemyList plus every active object of every
            // ObjectPoolMulti pool, as offsets from the player.
            return MobileSpawner.current.enemyList.Concat(ObjectPoolMulti.current.pools.SelectMany(p => p.objects).Where(c => c.activeSelf))
                .Select(g => g.transform.position - player.position).ToList();
        }
    }
}
