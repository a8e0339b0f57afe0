/*
 * Tests for enemy behaviour, props that take damage, bullets, kill scoring and the reuse of pooled
 * enemies. A local StartLevel loads the Graveyard and turns endless spawning off, so only the
 * enemies a test places exist. Spawn takes one enemy through the spawner's own pool and moves it
 * to a point. Aiming uses "mouse x y" screen positions, read against a camera that settles
 * relative to the players. Most tests then step time with "wait" or single frames, sometimes in
 * loops capped by a frame count, until a state is reached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// The Graveyard with its wave loop stopped (as the level managers stop it), one player or two,
        /// once the camera has settled 5 ahead of player 1, 10 up: "mouse 960 40" then aims back (-z).
        /// </summary>
        static void StartLevel(GameRun run, bool coop = false)
        {
            // In coop, "pad 1 connect" joins a second pad before the level starts.
            PlayerTests.StartLevel(run, coop ? "pad 1 connect" : "", coop);
            MobileSpawner.current.spawnForever = false;
            run.Do("wait 0.5");
        }

        /// <summary>One enemy of the wave kind so named, through the spawner's pool, put at a point.</summary>
        internal static Enemy Spawn(string kind, Vector3 at)
        {
            MobileSpawner spawner = MobileSpawner.current;
            // First throws if no wave enemy has that name.
            spawner.SurvivalSpawn(spawner.waveEnemies.First(e => e.name == kind));
            // This assumes SurvivalSpawn appends the new enemy to enemyList, so Last is the one
            // just spawned. Setting the position afterwards overrides wherever the spawner placed
            // it.
            Enemy enemy = spawner.enemyList.Last().GetComponent<Enemy>();
            enemy.transform.position = at;
            return enemy;
        }

        [Fact]
        public void AShotBarrelBlowsUpWithTheNextOneAndTheZombieBesideItBurstsIntoGibs()
        {
            using var run = new GameRun();
            StartLevel(run);
            Enemy zombie = Spawn("BasicZombie", new Vector3(-8f, 0f, -4f));   // the barrels stand at (-8, -6) and (-9.5, -6)

            run.Do("mouse 885 16");   // towards them
            run.Do("press Fire1");
            run.Do("wait 0.3");
            // No BarrelExplode is left, meaning both barrels went off from the one shot.
            Assert.Empty(Object.FindObjectsOfType<BarrelExplode>());
            Assert.True(zombie.dead);
            Assert.False(zombie.gameObject.activeSelf);
            Assert.Contains(ObjectPoolList.current.gibsPool.objects, g => g.activeSelf);
            run.Do("wait 5");
            Assert.Equal((50, 0), (GameGUI.current.ks.score, GameGUI.current.ks.score2));   // the barrel's kill is player 1's
        }

        [Fact]
        public void ACarTakesEachCloseShotAndEachBlastOfAPooledExplosion()
        {
            using var run = new GameRun();
            StartLevel(run);
            Entity car = GameRun.Find<Entity>("Car");   // at (12, -8), 2 across
            Transform player = Object.FindObjectOfType<Player>().transform;
            // Standing at z -12 puts the player 4 short of the car at z -8, close enough for each
            // shot to count.
            player.position = new Vector3(12f, 0f, -12f);
            run.Do("wait 0.5");
            run.Do("mouse 960 540");   // ahead, at the car
            for (int i = 0; i < 2; i++)
            {
                run.Do("press Fire1");
                run.Do("wait 0.3");
            }
            Assert.Equal(50f, car.health);

            // From 12 back the grenades reach the car. The second grenade reuses the pooled blast
            // and must still take at least 10 more health, while leaving the car above 0.1.
            player.position = new Vector3(12f, 0f, -20f);
            run.Do("wait 0.5");
            run.Do("press Grenade");
            run.Do("wait 2.5");   // the blast is put away after 2 s, and the next grenade takes it again
            float first = car.health;
            run.Do("press Grenade");
            run.Do("wait 2.5");
            Assert.InRange(car.health, 0.1f, first - 10f);
        }

        [Fact]
        public void WavesSpawnAroundThePlayerAndAZombieHitsOnceASwing()
        {
            using var run = new GameRun();
            PlayerTests.StartLevel(run);
            run.Do("wait 10.05");
            // After 10.05 s three enemies exist, each 14.5 to 15.01 from the origin, which is a
            // ring around the starting player.
            Assert.Equal(3, MobileSpawner.current.enemyList.Count);
            Assert.All(MobileSpawner.current.enemyList, e => Assert.InRange(e.transform.position.magnitude, 14.5f, 15.01f));

            MobileSpawner.current.DespawnAllZombies();
            MobileSpawner.current.spawnForever = false;
            Player player = Object.FindObjectOfType<Player>();
            Spawn("BasicZombie", new Vector3(1.2f, 0f, 0f));   // within reach; a swing lasts a second
            // This steps up to 90 frames until the first hit lands: 100 - 5 = 95, with the
            // zombie's clone name as the attacker.
            for (int i = 0; i < 90 && player.health == 100f; i++) run.Do("frames 1");
            Assert.Equal((95f, "BasicZombie(Clone)"), (player.health, player.lastAttacker));
            // At 0.9 s after that hit there is still only one hit. At 1.1 s the next swing lands,
            // giving 90.
            run.Do("wait 0.9");
            Assert.Equal(95f, player.health);
            run.Do("wait 0.2");
            Assert.Equal(90f, player.health);
        }

        [Fact]
        public void ARifleBulletPassesThroughOneZombieAndStopsInTheSecond()
        {
            using var run = new GameRun();
            StartLevel(run);
            // Three zombies stand in a line behind the player at z -3, -6 and -9, and the aim is
            // back along -z.
            Enemy[] line = { Spawn("BasicZombie", new Vector3(0f, 0f, -3f)), Spawn("BasicZombie", new Vector3(0f, 0f, -6f)),
                Spawn("BasicZombie", new Vector3(0f, 0f, -9f)) };

            run.Do("mouse 960 40");
            run.Do("press Fire1");
            run.Do("wait 0.2");
            // The first two lose 25 each and the third is untouched: the bullet passed one and
            // stopped in the second.
            Assert.Equal(new[] { 75f, 75f, 100f }, line.Select(z => z.health));
        }

        [Fact]
        public void AKillPopsItsPointsThatReachTheHudScoreWhenTheStreakEnds()
        {
            using var run = new GameRun();
            StartLevel(run);
            Spawn("BasicZombie", new Vector3(0f, 0f, -8f));

            run.Do("mouse 960 40");
            // Holding fire for a second kills the zombie at z -8.
            run.Do("hold Fire1");
            run.Do("wait 1");
            run.Do("release Fire1");
            // The popup shows 50 and the streak text "+50 x1" while the HUD score is not yet
            // checked. After 5 s the popup is gone and the score reads 50.
            Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "ScorePopup(Clone)" && t.text == "50");
            Assert.Equal("+50 x1", GameGUI.current.streakText.text);
            run.Do("wait 5");
            Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.name == "ScorePopup(Clone)");
            Assert.Equal("50", GameGUI.current.scoreText.text);
            Assert.Equal(1, GameGUI.current.ks.killed);
        }

        [Fact]
        public void AKillNobodyMadeIsSharedInCoopAndAShotKillGoesToTheShooter()
        {
            using var run = new GameRun();
            StartLevel(run, coop: true);
            // The far zombie is killed by KillAllZombies with no shooter, so its 50 is split 25
            // and 25. Player 1 then shoots the second zombie for 50: 25 + 50 = 75 and 25.
            Spawn("BasicZombie", new Vector3(0f, 0f, -30f));
            MobileSpawner.current.KillAllZombies();
            Spawn("BasicZombie", new Vector3(0f, 0f, -8f));

            run.Do("mouse 913 40");   // back, from a camera half-way between the players
            run.Do("hold Fire1");
            run.Do("wait 1.5");
            run.Do("release Fire1");
            run.Do("wait 5.2");
            Assert.Equal((75, 25), (GameGUI.current.ks.score, GameGUI.current.ks.score2));
        }

        [Fact]
        public void TenQuickKillsCountTheSecondStreakTier()
        {
            using var run = new GameRun();
            StartLevel(run);
            // Ten zombies stand at x -9 to 9 in steps of 2, all at z -30 and out of reach. All of
            // them then die in the same step.
            for (int i = 0; i < 10; i++) Spawn("BasicZombie", new Vector3(i * 2f - 9f, 0f, -30f));
            MobileSpawner.current.KillAllZombies();

            run.Do("wait 5.2");
            // Index 1 of the killstreak tiers counts one streak, and the score is 10 × 50 = 500.
            Assert.Equal(new[] { 0, 1, 0, 0, 0 }, GameGUI.current.pc[0].player.killstreaks);
            Assert.Equal(500, GameGUI.current.ks.score);
        }

        [Fact]
        public void AZombiePutAwayAfterDeathComesBackWhole()
        {
            using var run = new GameRun();
            StartLevel(run);
            Enemy zombie = Spawn("BasicZombie", new Vector3(0f, 0f, -8f));
            run.Do("mouse 960 40");
            run.Do("hold Fire1");
            run.Do("wait 1");
            run.Do("release Fire1");
            Assert.True(zombie.dead);
            run.Do("wait 12");
            // Twelve seconds after death the zombie has been put back in the pool, inactive.
            Assert.False(zombie.gameObject.activeSelf);

            // The pool hands back the same instance.
            Assert.Same(zombie, Spawn("BasicZombie", new Vector3(0f, 0f, -30f)));   // out of aggro range
            Assert.True(zombie.GetComponent<NavMeshAgent>().enabled && zombie.GetComponent<Collider>().enabled && zombie.GetComponent<Animator>().enabled);   // at once
            run.Do("wait 0.5");
            // Half a second on, it has full health, is not dead, is on layer 14 and is back in
            // enemyList.
            Assert.Equal((100f, false, 14), (zombie.health, zombie.dead, zombie.gameObject.layer));
            Assert.True(zombie.GetComponent<Rigidbody>().isKinematic);
            Assert.True(zombie.GetComponent<Collider>().enabled);
            Assert.True(zombie.GetComponent<NavMeshAgent>().enabled);
            Assert.Contains(zombie.gameObject, MobileSpawner.current.enemyList);
        }

        [Fact]
        public void ADroneBoltThatHitsBurstsOnce()
        {
            using var run = new GameRun();
            StartLevel(run);
            Player player = Object.FindObjectOfType<Player>();
            Spawn("Drone", new Vector3(0f, 0f, -7f));
            // This steps up to 300 frames until the drone's first hit.
            for (int i = 0; i < 300 && player.health == 100f; i++) run.Do("frames 1");
            // The check requires the number of BoltHit effects to equal the damage taken divided
            // by 10. A hit must therefore leave exactly one burst for each 10 damage.
            Assert.Equal((100f - player.health) / 10f, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "BoltHit(Clone)"));
        }

        [Fact]
        public void ASlowedZombieThatIsShotWalksOnAfterTheSlow()
        {
            using var run = new GameRun();
            StartLevel(run);
            Enemy zombie = Spawn("BasicZombie", new Vector3(0f, 0f, -8f));
            zombie.StartCoroutine(zombie.Slow());   // as the fire circle slows it
            run.Do("mouse 960 40");
            run.Do("press Fire1");
            run.Do("wait 2.5");
            // The single shot took 25 while the slow was on.
            Assert.Equal(75f, zombie.health);
            float z = zombie.transform.position.z;
            run.Do("wait 0.5");
            // Once the slow is over, the zombie must move more than 1 along +z, towards the
            // player, in half a second.
            Assert.True(zombie.transform.position.z > z + 1f);
        }

        [Fact]
        public void AChargerThatDiedInItsCooldownChargesAgainWhenReused()
        {
            using var run = new GameRun();
            StartLevel(run);
            Enemy charger = Spawn("Charger", new Vector3(0f, 0f, -15f));
            // Layer 21 marks a charging charger. This waits at most 600 frames for it, then a
            // second more, so the charger dies during its cooldown.
            for (int i = 0; i < 600 && charger.gameObject.layer != 21; i++) run.Do("frames 1");   // charging
            run.Do("wait 1");
            MobileSpawner.current.KillAllZombies();
            run.Do("wait 12");
            Assert.False(charger.gameObject.activeSelf);

            Assert.Same(charger, Spawn("Charger", new Vector3(0f, 0f, -15f)));
            // After reuse it must charge again, reaching layer 21 within 180 frames.
            for (int i = 0; i < 180 && charger.gameObject.layer != 21; i++) run.Do("frames 1");   // within 3 s
            Assert.Equal(21, charger.gameObject.layer);
        }

        /// <summary>The Graveyard with its ground raised 2, player 1 standing on it.</summary>
        static Player StartRaised(GameRun run)
        {
            StartLevel(run);
            // Both the ground and the player are moved to y 2.
            GameObject.Find("Ground").transform.position = new Vector3(0f, 2f, 0f);
            Player player = Object.FindObjectOfType<Player>();
            player.transform.position = new Vector3(0f, 2f, 0f);
            run.Do("wait 0.5");
            return player;
        }

        [Fact]
        public void OnRaisedGroundAChargerWindsUpLevel()
        {
            using var run = new GameRun();
            StartRaised(run);
            Enemy charger = Spawn("Charger", new Vector3(0f, 2f, -15f));
            for (int i = 0; i < 600 && charger.gameObject.layer != 21; i++) run.Do("frames 1");
            // The charger's forward has no vertical part, to 3 places.
            Assert.Equal(0f, charger.transform.forward.y, 3);
        }

        [Fact]
        public void OnRaisedGroundALichsBeamsSweepToAMetreAboveThePlayer()
        {
            using var run = new GameRun();
            Player player = StartRaised(run);
            player.immortal = true;
            Enemy lich = Spawn("Lich", new Vector3(0f, 2f, -10f));
            LicheAI ai = lich.GetComponent<LicheAI>();
            Transform target = ai.laserTarget.transform;
            // This is true once the beam effect is on, the lich is still at y 2, and the beam
            // target is within 0.01 of the player horizontally.
            System.Func<bool> swept = () => ai.laserEffect1.activeSelf && lich.transform.position.y == 2f
                && new Vector2(target.position.x - player.transform.position.x, target.position.z - player.transform.position.z).magnitude < 0.01f;
            for (int i = 0; i < 600 && !swept(); i++) run.Do("frames 1");
            Assert.True(swept());
            // The target's height is 3, which is 1 above the raised ground at 2.
            Assert.Equal(3f, target.position.y, 1);
        }

        [Fact]
        public void ABazookaRoundThatHitsGoesOffOnce()
        {
            using var run = new GameRun();
            StartLevel(run);
            Entity stone = GameRun.Find<Entity>("Gravestone");   // 8 ahead
            // Every pooled bullet is turned into a bazooka round before the shot.
            ObjectPoolList.current.bulletPool.objects.ForEach(b => b.GetComponent<Bullet>().bazooka = true);
            Object.FindObjectOfType<Player>().transform.position = new Vector3(0f, 0f, 1f);   // the round's step ends in the stone: it meets it by collision
            run.Do("wait 0.5");

            run.Do("mouse 960 540");
            run.Do("press Fire1");
            run.Do("wait 0.3");
            // Exactly one pooled explosion is active after the hit, and the gravestone survives
            // it.
            Assert.Single(ObjectPoolList.current.explosiveBulletsPool.objects, e => e.activeSelf);
            Assert.False(stone.dead);
        }
    }
}
