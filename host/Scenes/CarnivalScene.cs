// Scene 4, the Carnival: a survival level whose four spawners a manager feeds, four levers by the start (generator
// 4 right, ferris wheel 4 left, twister 4 ahead, drop ride 4 behind), the rides they power, the generator's lights,
// and a merry-go-round that speeds up when its switch (8 behind the start) is shot.
using UnityEngine;

namespace Host
{
    static class CarnivalScene
    {
        public static void Build()
        {
            Level.Build(PlayerStartingPosition.StartType.SURVIVAL, Vector3.zero);
            var manager = new GameObject("SpawnerManager").AddComponent<CarnivalSpawnerManager>();
            manager.enemyIntroTimes = Intros();

            var rides = new GameObject("Rides").AddComponent<CarnivalSpawnerShit>();
            rides.generator = Ui.Node("Generator", rides.transform, typeof(AudioSource));
            rides.generator.transform.position = new Vector3(8f, 0f, 0f);
            rides.generator.GetComponent<AudioSource>().clip = new AudioClip("generator_hum", 2f);
            rides.generator.GetComponent<AudioSource>().loop = true;
            rides.generator.GetComponent<AudioSource>().enabled = false;
            Rotor("Rotor", rides.generator.transform, new Vector3(0f, 360f, 0f));
            rides.lights = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                rides.lights[i] = Ui.Node("CarnivalLight" + (i + 1), rides.transform, typeof(Light));
                rides.lights[i].transform.position = new Vector3(-10f + 10f * i, 6f, 12f);
                rides.lights[i].SetActive(false);
            }

            // The ferris wheel turns on its axle; its drops appear on the ground at its foot.
            rides.ferriswheel = Ui.Node("FerrisWheel", rides.transform, typeof(AudioSource));
            rides.ferriswheel.transform.position = new Vector3(-12f, 0f, 0f);
            rides.ferriswheel.GetComponent<AudioSource>().clip = new AudioClip("ferriswheel_music", 30f);
            Rotor("Wheel", rides.ferriswheel.transform, new Vector3(0f, 0f, 20f));
            rides.spawnPoint = Ui.Node("DropPoint1", rides.ferriswheel.transform).transform;
            rides.spawnPoint2 = Ui.Node("DropPoint2", rides.ferriswheel.transform).transform;
            rides.spawnPoint3 = Ui.Node("DropPoint3", rides.ferriswheel.transform).transform;
            rides.spawnPoint.localPosition = new Vector3(3f, 0f, -2f);
            rides.spawnPoint2.localPosition = new Vector3(3f, 0f, 0f);
            rides.spawnPoint3.localPosition = new Vector3(3f, 0f, 2f);

            // The twister's arm swings its car (the hazard) round, 3 from the hub.
            rides.xenotwister = Ui.Node("Xenotwister", rides.transform);
            rides.xenotwister.transform.position = new Vector3(0f, 0f, 12f);
            GameObject arm = Rotor("Arm", rides.xenotwister.transform, Vector3.zero);
            GameObject car = Ui.Node("Car", arm.transform, typeof(collisionDamage));
            car.layer = 2;   // triggers let bullets through
            car.transform.localPosition = new Vector3(3f, 0f, 0f);
            Level.Trigger(car, 1f).center = new Vector3(0f, 1f, 0f);
            car.GetComponent<collisionDamage>().enabled = false;

            rides.xenoblaster = Ui.Node("DropRide", rides.transform);
            rides.xenoblaster.transform.position = new Vector3(0f, 0f, -12f);
            var drop = Ui.Node("Tower", rides.xenoblaster.transform, typeof(xenoblasterDrop)).GetComponent<xenoblasterDrop>();
            drop.gondola = Ui.Node("Gondola", drop.transform).transform;
            drop.enabled = false;

            Lever("generator", rides.transform, new Vector3(4f, 0f, 0f), "Hold to start the generator");
            Lever("ferriswheel", rides.transform, new Vector3(-4f, 0f, 0f), "Hold to start the ferris wheel");
            Lever("xenotwister", rides.transform, new Vector3(0f, 0f, 4f), "Hold to start the twister");
            Lever("xenoblaster", rides.transform, new Vector3(0f, 0f, -4f), "Hold to start the drop ride");
            MerryGoRound(new Vector3(-4f, 0f, -8f));
        }

        /// <summary>The enemies a level's manager lets in, by minute: zombies after the first, then drones, then chargers.</summary>
        internal static EnemyIntroTimes[] Intros()
        {
            return new[] { new EnemyIntroTimes { enemyPrefab = Enemies.BasicZombie(), minute = 1f },
                new EnemyIntroTimes { enemyPrefab = Enemies.Drone(), minute = 2f }, new EnemyIntroTimes { enemyPrefab = Enemies.Charger(), minute = 3f } };
        }

        static GameObject Rotor(string name, Transform parent, Vector3 degreesPerSecond)
        {
            var rotor = Ui.Node(name, parent, typeof(AutoMoveAndRotate)).GetComponent<AutoMoveAndRotate>();
            rotor.rotateDegreesPerSecond.value = degreesPerSecond;
            rotor.enabled = false;
            return rotor.gameObject;
        }

        /// <summary>A lever to stand on (its prompt shows meanwhile), with the spawner 30 out in its direction that it boosts.</summary>
        static void Lever(string leverName, Transform rides, Vector3 at, string prompt)
        {
            var lever = Ui.Node(leverName + "Lever", rides).AddComponent<CarnivalLever>();
            lever.transform.position = at;
            lever.leverName = leverName;
            lever.gameObject.layer = 2;
            var box = lever.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1.5f, 2f, 1.5f);
            lever.leverToggle = Ui.Node("Handle", lever.transform, typeof(Renderer));
            lever.myCanvas = Ui.Text(leverName + "Prompt", lever.transform, prompt).gameObject;
            lever.myCanvas.SetActive(false);
            lever.mySpawner = new GameObject(leverName + "Spawner").AddComponent<CarnivalSpawner>();
            lever.mySpawner.transform.position = at.normalized * 30f;
            lever.mySpawner.spawnRadius = 1f;
        }

        /// <summary>The merry-go-round turns slowly; a shot at its switch sets it going fast.</summary>
        static void MerryGoRound(Vector3 at)
        {
            var ride = new GameObject("MerryGoRound").AddComponent<MerryGoRoundController>();
            ride.transform.position = at;
            ride.speed = 20f;
            var sw = new GameObject("MerryGoRoundSwitch").AddComponent<Switch>();
            sw.transform.position = at + new Vector3(4f, 0f, 0f);
            var box = sw.gameObject.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1f, 2f, 1f);
            sw.health = 100f;
            sw.increaseSpeedObject = ride.gameObject;
        }
    }
}
