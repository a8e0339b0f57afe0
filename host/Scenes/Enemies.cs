// The enemies the levels spawn (each an Enemy, an AI kind, NavMeshAgent, Rigidbody, colliders and an
// Animator with its controller), the Graveyard's waves, and the pools of the enemies' effects.
using System;
using UnityEngine;

namespace Host
{
    static class Enemies
    {
        /// <summary>Enemy.cs's layers: 14 live, 15 dead, 20 knocked back, 21 charging.</summary>
        public const int Live = 14, Dead = 15, KnockedBack = 20, Charging = 21;
        /// <summary>What enemies see and aim at: the default layer (walls, props) and the players.</summary>
        const int Sight = 1 | (1 << Level.PlayerLayer);

        // A melee enemy: the Attack trigger leads from "def" on the upper body to a swing that hits at its middle;
        // on the base layer its steps sound while it runs.
        static readonly RuntimeAnimatorController Melee = Walker("ZombieController")
            .AddLayer("Upper body", "def").OnTrigger("Attack", "attack", 1f, (0.5f, "HitPlayer"));
        static readonly RuntimeAnimatorController ChargerAnimator = Walker("ChargerController").OnTrigger("Activate", "roar", 1.2f)
            .AddLayer("Upper body", "def").OnTrigger("Attack", "attack", 1f, (0.5f, "HitPlayer"));
        static readonly RuntimeAnimatorController FatZoAnimator = Walker("FatZombieController").OnTrigger("Puke", "puke", 1.5f, (0.6f, "Puke"))
            .AddLayer("Upper body", "def").OnTrigger("Attack", "attack", 1f, (0.5f, "HitPlayer"));
        static readonly RuntimeAnimatorController DroneAnimator = new RuntimeAnimatorController("DroneController")
            .AddLayer("Base Layer", "Fly").OnTrigger("Attack", "fire", 2f, (1f, "FireWeapons"));
        static readonly RuntimeAnimatorController LichAnimator = new RuntimeAnimatorController("LichController").AddLayer("Base Layer", "Float");

        static RuntimeAnimatorController Walker(string name)
        {
            return new RuntimeAnimatorController(name).AddLayer("Base Layer", "Idle")
                .WhileAbove("Speed", 0.5f, "Run", 0.6f, (0.15f, "PlayFootstep"), (0.45f, "PlayFootstep"));
        }

        /// <summary>The Graveyard has no manager: the mobile spawner's own loop brings mixed waves around player 1 for ever.</summary>
        public static void Waves(MobileSpawner spawner)
        {
            Enemy zombie = BasicZombie();
            spawner.waveEnemies = new[] { zombie, zombie, zombie, zombie, zombie, zombie, zombie, zombie, Charger(), Drone(), FatZombie(), Lich() };
            spawner.spawnForever = true;
            spawner.spawnRadius = 15f;
        }

        /// <summary>Bullets pass through enemies (their rays hit them, for penetration); the enemies' pools.</summary>
        public static void Pools(ObjectPoolList list, Func<ObjectPoolList, GameObject, int, ObjectPool> pool)
        {
            foreach (int layer in new[] { Live, Dead, KnockedBack, Charging }) Physics.IgnoreLayerCollision(Level.BulletLayer, layer);
            list.gibsPool = pool(list, Gibs(), 2);
            list.droneLasers = pool(list, DroneLaser(), 6);
            list.fatzombiePukePool = pool(list, Level.Effect("FatZombiePuke"), 1);
            GameObject puddle = Level.Effect("PukePuddle");
            puddle.layer = 2;
            puddle.GetComponent<SelfDeactivate>().selfDeactivateTime = 8f;
            Level.Trigger(puddle, 1.5f);
            var puke = puddle.AddComponent<PukeEffect>();
            puke.damageOverTime = 5f;
            list.fatzombiePukePuddlePool = pool(list, puddle, 1);
            list.fatzombieDeathExplosionPool = pool(list, Level.Effect("FatZombieBurst"), 1);
            list.fatzombieLogPool = pool(list, Log(), 1);
        }

        internal static Enemy BasicZombie()
        {
            AI ai = Body<AI>("BasicZombie", 100f, Melee);
            ai.isAggroed = true;   // AI's own loop never looks for the players: a zombie comes at them from the start
            ai.startAggroed = true;   // and wakes wherever it is (re)spawned, as the other kinds do
            ai.gameObject.AddComponent<DeathGibs>();
            return ai.GetComponent<Enemy>();
        }

        internal static Enemy Charger()
        {
            ChargerAI ai = Body<ChargerAI>("Charger", 300f, ChargerAnimator);
            ai.GetComponent<Enemy>().fasterTurning = false;   // else Enemy sets the speed back each frame and a charge is a walk
            ai.startAggroed = true;
            ai.attackRange = 3f;   // a charge ends with the charger stopping 3 short (ChargeState)
            ai.chargingSpeed = 14f;
            ai.chargeMask = 1;
            ai.chargeRoar = Level.Clips("charger_roar");
            ai.chargeStop = Level.Clips("charger_stop");
            ai.stopEffect = Level.Effect("ChargeStop");
            ai.runSmoke = Ui.Node("RunSmoke", ai.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            Level.Trigger(ai.gameObject, 1f).center = new Vector3(0f, 1f, 0f);   // what a charge runs into
            ai.GetComponent<Enemy>().points = 150f;
            return ai.GetComponent<Enemy>();
        }

        internal static Enemy Drone()
        {
            DroneAI ai = Body<DroneAI>("Drone", 60f, DroneAnimator);
            ai.startAggroed = true;
            ai.attackRange = 8f;
            ai.fireSpot1 = Ui.Node("FireSpot1", ai.transform).transform;
            ai.fireSpot1.localPosition = new Vector3(-0.4f, 1.5f, 0.3f);
            ai.fireSpot2 = Ui.Node("FireSpot2", ai.transform).transform;
            ai.fireSpot2.localPosition = new Vector3(0.4f, 1.5f, 0.3f);
            Enemy enemy = ai.GetComponent<Enemy>();
            enemy.attackSounds = Level.Clips("drone_fire");
            enemy.points = 75f;
            return enemy;
        }

        internal static Enemy FatZombie()
        {
            FatZo_AI ai = Body<FatZo_AI>("FatZombie", 400f, FatZoAnimator);
            ai.startAggroed = true;
            ai.damage = 10f;
            ai.pukeMinRange = 3f;
            ai.pukeMaxRange = 12f;
            ai.pukeRechargeTime = 5f;
            ai.gameObject.AddComponent<FatZoDeath>();
            Enemy enemy = ai.GetComponent<Enemy>();
            enemy.minSpeed = 2f;
            enemy.maxSpeed = 4f;
            enemy.points = 200f;
            return enemy;
        }

        internal static Enemy Lich()
        {
            LicheAI ai = Body<LicheAI>("Lich", 1000f, LichAnimator);
            Transform t = ai.transform;
            ai.damage = 3f;
            ai.attackRange = 12f;
            ai.visionIgnoreMask = 1;   // only walls cut its beams; it is always aggroed, so it needs no sight of the players
            ai.fireSpot1 = Ui.Node("FireSpot1", t).transform;
            ai.fireSpot1.localPosition = new Vector3(-0.6f, 2f, 0.5f);
            ai.fireSpot2 = Ui.Node("FireSpot2", t).transform;
            ai.fireSpot2.localPosition = new Vector3(0.6f, 2f, 0.5f);
            Ui.Node("HandGlow", ai.fireSpot1, typeof(ParticleSystem));
            Ui.Node("HandGlow", ai.fireSpot2, typeof(ParticleSystem));
            ai.laserEffect1 = Ui.Node("LaserHit1", t, typeof(Light), typeof(ParticleSystem));
            ai.laserEffect2 = Ui.Node("LaserHit2", t, typeof(Light), typeof(ParticleSystem));
            ai.laserTarget = Ui.Node("LaserTarget", t);
            ai.laserTarget2 = Ui.Node("LaserTarget2", t);
            ai.laser = Beam("Laser1", t, ai.damage);
            ai.laser2 = Beam("Laser2", t, ai.damage);
            ai.teleportEffect = Level.Effect("TeleportOut");
            ai.teleportEffect2 = Level.Effect("TeleportIn");
            ai.teleportClip = new AudioClip("lich_teleport", 1f);
            ai.landingClip = new AudioClip("lich_land", 0.5f);
            Enemy enemy = ai.GetComponent<Enemy>();
            enemy.attackSounds = Level.Clips("lich_beam");
            enemy.points = 500f;
            return enemy;
        }

        /// <summary>One of the lich's two beams: it burns and hurts what it meets (players, walls, other enemies).</summary>
        static GameObject Beam(string name, Transform lich, float damage)
        {
            GameObject beam = Ui.Node(name, lich, typeof(LineRenderer));
            var laser = beam.AddComponent<LicheLaser>();
            laser.damage = damage;
            beam.GetComponent<LineRenderer>().material = laser._Material = new Material(Shader.Find("LichBeam"));
            laser.maski = Sight | (1 << Live);
            laser.flames = Props.Flames();
            return beam;
        }

        /// <summary>The parts every enemy has; the AI kind is added last, after Enemy, so Enemy's Awake has run when it enables.</summary>
        static T Body<T>(string name, float health, RuntimeAnimatorController controller) where T : AI
        {
            GameObject prefab = Level.Prefab(name, typeof(AudioSource));
            prefab.tag = "Enemy";
            prefab.layer = Live;
            prefab.AddComponent<Rigidbody>().mass = 60f;
            var capsule = prefab.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 1f, 0f);
            capsule.radius = 0.4f;
            capsule.height = 2f;
            prefab.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;   // clear of a gun's muzzle, a metre ahead of the player
            prefab.AddComponent<Animator>().runtimeAnimatorController = controller;
            prefab.AddComponent<Footsteps>().footsteps = Level.Clips("step");
            Ui.Node("Model", prefab.transform, typeof(Renderer)).GetComponent<Renderer>().material =
                new Material(new Shader("Toon", "_Color", "_MainTex", "_OutlineColor"));
            var enemy = prefab.AddComponent<Enemy>();
            enemy.health = health;
            enemy.isEnemy = true;
            enemy.dropLoot = true;
            enemy.hitSounds = Level.Clips("zombie_hit");
            enemy.deathSounds = Level.Clips("zombie_death");
            enemy.aggroSounds = Level.Clips("zombie_aggro");
            enemy.maxSpeed = 6f;
            var ai = prefab.AddComponent<T>();
            ai.attackRange = 2f;
            ai.visionIgnoreMask = Sight;
            return ai;
        }

        /// <summary>The pieces a zombie bursts into (on the bullet layer, so players walk through them).</summary>
        static GameObject Gibs()
        {
            GameObject prefab = Level.Prefab("Gibs", typeof(GibletResetter), typeof(SelfDeactivate));
            prefab.GetComponent<SelfDeactivate>().selfDeactivateTime = 5f;
            foreach (string part in new[] { "Head", "Torso", "Arm", "Leg" })
            {
                GameObject piece = Ui.Node(part, prefab.transform, typeof(Rigidbody), typeof(Renderer));
                piece.layer = Level.BulletLayer;
                piece.transform.localPosition = new Vector3(0f, 1f, 0f);
                piece.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
                piece.GetComponent<Renderer>().material = new Material(Shader.Find("Gib"));
            }
            return prefab;
        }

        /// <summary>A drone's bolt: flies 1.5 s, hurts the player it meets, stops at walls.</summary>
        static GameObject DroneLaser()
        {
            GameObject prefab = Level.Prefab("DroneLaser", typeof(Rigidbody));
            prefab.layer = Level.BulletLayer;
            prefab.GetComponent<Rigidbody>().useGravity = false;
            prefab.AddComponent<SphereCollider>().radius = 0.1f;
            var bolt = prefab.AddComponent<EnemyBullet>();
            bolt.layerMask = Sight;
            bolt.disableAfter = 1.5f;
            bolt.explosion = Level.Effect("BoltHit");
            return prefab;
        }

        /// <summary>The log a fat zombie bursts into: rolls ahead (kept on the ground) until it hits something.</summary>
        static GameObject Log()
        {
            GameObject prefab = Level.Prefab("FatZombieLog", typeof(Rigidbody));
            prefab.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
            var box = prefab.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.5f, 0f);
            box.size = new Vector3(1.5f, 1f, 1f);
            Ui.Node("Trail", prefab.transform, typeof(ParticleSystem));
            var log = prefab.AddComponent<FatZoLogController>();
            log.speed = 8f;
            log.damage = 20f;
            return prefab;
        }
    }
}
