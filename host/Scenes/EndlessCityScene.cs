// Scene 3, EndlessCity: an endless level along +x. QuadPlacer keeps two copies of each road piece, places them
// 60 apart ahead of player 1 and, each time the player has crossed one, shifts the world back by a piece
// (camera, players, pieces, pooled objects and the cars of ObjectPoolMulti); a placed piece fills its spots
// (barrels, parked cars). The EndlessSpawner keeps ahead of the camera and brings in enemy types by distance,
// shown on the HUD; a despawn zone far behind puts away the cars and enemies left there.
using UnityEngine;

namespace Host
{
    static class EndlessCityScene
    {
        public static void Build()
        {
            Level.Build(PlayerStartingPosition.StartType.ENDLESS, Vector3.zero);
            var cars = new GameObject("ObjectPoolMulti").AddComponent<ObjectPoolMulti>();
            cars.pools = new[] { Cars("Sedan"), Cars("Van") };
            GameObject barrel = Barrel();
            var placer = new GameObject("QuadPlacer").AddComponent<QuadPlacer>();
            placer.pieces.Add(Piece("Street", 0, barrel));
            placer.pieces.Add(Piece("Crossing", 1, barrel));

            var spawner = new GameObject("EndlessSpawner").AddComponent<EndlessSpawner>();
            spawner.spawnRadius = 3f;
            spawner.enemyIntroMeters = new[] { Intro(Enemies.BasicZombie(), 0f), Intro(Enemies.Charger(), 50f), Intro(Enemies.Drone(), 150f),
                Intro(Enemies.FatZombie(), 300f), Intro(Enemies.Lich(), 500f) };
            foreach (EnemyIntroMeters intro in spawner.enemyIntroMeters)   // in the scene, for QuadPlacer to shift
            {
                var pool = new GameObject("EnemyPool_" + intro.enemyPrefab.name).AddComponent<ObjectPool>();
                pool.pooledObject = intro.enemyPrefab.gameObject;
                pool.pooledAmount = 0;
            }

            var zone = new GameObject("DespawnZone", typeof(DespawnZone)).AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.center = new Vector3(-65f, 0f, 0f);
            zone.size = new Vector3(70f, 10f, 200f);
        }

        static EnemyIntroMeters Intro(Enemy enemy, float meters)
        {
            return new EnemyIntroMeters { enemyPrefab = enemy, meters = meters };
        }

        /// <summary>A road piece, 60 long along its z: two spots for a parked car of that pool, two for a barrel.</summary>
        static GameObject Piece(string name, int carPool, GameObject barrel)
        {
            GameObject piece = Level.Prefab(name, typeof(EndlessPiece));
            Spot(piece, new Vector3(8f, 0f, -15f)).carPool = carPool;
            Spot(piece, new Vector3(-8f, 0f, 15f)).carPool = carPool;
            Spot(piece, new Vector3(6f, 0f, 5f)).objects = new[] { barrel };
            Spot(piece, new Vector3(-6f, 0f, -20f)).objects = new[] { barrel };
            return piece;
        }

        static SpawnObjects Spot(GameObject piece, Vector3 at)
        {
            GameObject spot = Ui.Node("Spot", piece.transform);
            spot.transform.localPosition = at;
            return spot.AddComponent<SpawnObjects>();
        }

        /// <summary>A pool of four cars, made ready in the scene and idle.</summary>
        static ObjectPoolSerializable Cars(string name)
        {
            var pool = new ObjectPoolSerializable { objects = new GameObject[4] };
            for (int i = 0; i < pool.objects.Length; i++)
            {
                GameObject car = new GameObject(name, typeof(Rigidbody), typeof(AudioSource));
                car.GetComponent<Rigidbody>().mass = 1000f;
                var box = car.AddComponent<BoxCollider>();
                box.center = new Vector3(0f, 0.75f, 0f);
                box.size = new Vector3(2f, 1.5f, 4f);
                car.AddComponent<CarExploder>().explosionDamage = 100f;
                car.SetActive(false);
                pool.objects[i] = car;
            }
            return pool;
        }

        static GameObject Barrel()
        {
            GameObject barrel = Level.Prefab("ExplosiveBarrel", typeof(Rigidbody), typeof(AudioSource));
            barrel.GetComponent<Rigidbody>().isKinematic = true;
            var box = barrel.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.75f, 0f);
            box.size = new Vector3(1f, 1.5f, 1f);
            barrel.AddComponent<BarrelExplode>().damage = 100f;
            return barrel;
        }
    }
}
