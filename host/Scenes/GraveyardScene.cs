// Scene 1, the Graveyard: a survival level, the shared level parts, waves of enemies, props, a gravestone ahead of the start and a checkpoint to its right.
using UnityEngine;

namespace Host
{
    static class GraveyardScene
    {
        public static void Build()
        {
            Enemies.Waves(Level.Build(PlayerStartingPosition.StartType.SURVIVAL, Vector3.zero));
            Props.Build();
            GameObject stone = new GameObject("Gravestone", typeof(Rigidbody));
            stone.transform.position = new Vector3(0f, 0f, 8f);
            stone.GetComponent<Rigidbody>().isKinematic = true;
            var box = stone.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1.5f, 2f, 0.5f);
            stone.AddComponent<Entity>().health = 100f;
            PowerUpEffects.HealthPack(new Vector3(-6f, 0.5f, 4f));
            Checkpoint(new Vector3(6f, 0f, 0f));
            Tombs(new Vector3(16f, 0f, 16f), new Vector3(-18f, 0f, 14f));
        }

        /// <summary>
        /// Raisers of a tomb that rises out of the ground and then wakes the dead inside (a spawner that
        /// brings out two zombies once); a hit breaks the tomb (its Switch destroys it) and a new one rises.
        /// </summary>
        static void Tombs(params Vector3[] at)
        {
            GameObject tomb = Level.Prefab("Tomb", typeof(Rigidbody), typeof(AudioSource));
            tomb.GetComponent<Rigidbody>().isKinematic = true;
            var box = tomb.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1f, 2f, 2f);
            var crumble = tomb.AddComponent<Switch>();
            crumble.health = 1000f;
            crumble.destroyObject = tomb;
            var dead = Ui.Node("Dead", tomb.transform).AddComponent<Spawner>();
            dead.waveEnemies = new[] { Enemies.BasicZombie() };
            dead.enemiesPerWave = 2;
            dead.spawnLoopAmount = 1;
            dead.spawnRadius = 2f;
            dead.gameObject.SetActive(false);
            foreach (Vector3 p in at)
            {
                var raiser = new GameObject("TombRaiser").AddComponent<TombRaiser>();
                raiser.transform.position = p;
                raiser.tomb = tomb;
                raiser.minRiseTime = 3f;
                raiser.maxRiseTime = 5f;
            }
        }

        /// <summary>A trigger that saves on the first touch, its red decal turning green.</summary>
        static void Checkpoint(Vector3 at)
        {
            var point = new GameObject("Checkpoint", typeof(Renderer)).AddComponent<CheckPoint>();
            point.transform.position = at;
            var box = point.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(2f, 2f, 2f);
            point.redDecal = Ui.Node("RedDecal", point.transform, typeof(Renderer)).transform;
            point.greenDecal = Ui.Node("GreenDecal", point.transform, typeof(Renderer)).transform;
            point.redDecal.GetComponent<Renderer>().material = new Material(Shader.Find("Decal")) { name = "checkpoint_red", color = Color.red };
            point.greenDecal.GetComponent<Renderer>().material = new Material(Shader.Find("Decal")) { name = "checkpoint_green", color = Color.clear };
        }
    }
}
