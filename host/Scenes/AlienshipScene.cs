// Scene 5, the Alienship: a survival level whose manager opens portals (seven on a ring 15 round the start) that
// spawn until shot down, and the boss arena ahead (its trigger 10 ahead of the start) whose first entry plays the
// boss intro.
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the Alienship level on top of Level's shared setup: a survival start at the origin, a
    /// spawner manager that reuses the carnival scene's enemy intro times, seven portals on a ring
    /// and the boss arena. Boss wires every object that BossCinematic needs: camera and saucer
    /// marker points, the two saucers, the effects and the wall. It leaves everything except the
    /// arena trigger inactive, so those objects only appear once something activates them.
    /// </summary>
    static class AlienshipScene
    {
        public static void Build()
        {
            Level.Build(PlayerStartingPosition.StartType.SURVIVAL, Vector3.zero);
            new GameObject("SpawnerManager").AddComponent<AlienshipSpawnerManager>().enemyIntroTimes = CarnivalScene.Intros();
            for (int i = 0; i < 7; i++)
            {
                // The half-step offset places portal 1 at about 25.7° and portal 4 at 180°. The +z
                // axis, where the arena lies, falls between portals 7 and 1.
                float angle = (i + 0.5f) * 360f / 7f * Mathf.Deg2Rad;
                // The AudioSource and Entity are on the object before AlienshipSpawner is added,
                // so the spawner is added to an object that already has them.
                var portal = new GameObject("Portal" + (i + 1), typeof(AudioSource), typeof(Entity)).AddComponent<AlienshipSpawner>();
                // Sin on x and Cos on z measure the angle from +z, and the ring radius is 15.
                portal.transform.position = new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)) * 15f;
                portal.spawnRadius = 2.5f;
                portal.GetComponent<AudioSource>().clip = new AudioClip("portal_open", 2f);
                // A solid box 2 wide, 3 tall and 2 deep, raised by 1.5 so its base rests at ground
                // level.
                var box = portal.gameObject.AddComponent<BoxCollider>();
                box.center = new Vector3(0f, 1.5f, 0f);
                box.size = new Vector3(2f, 3f, 2f);
            }
            Boss();
        }

        /// <summary>The arena's trigger with BossCinematic, the intro saucer (Ufo) that flies in, the combat saucer, the wall that closes behind.</summary>
        static void Boss()
        {
            var intro = new GameObject("BossArena").AddComponent<BossCinematic>();
            intro.transform.position = new Vector3(0f, 0f, 10f);
            // Layer 2 is one of the layers Level's SolidMask leaves out, so gun lasers and bullets
            // aimed at solids ignore this trigger.
            intro.gameObject.layer = 2;
            var box = intro.gameObject.AddComponent<BoxCollider>();
            // An 8-wide, 2-tall, 1-deep gate at z 10 that fires on entry rather than blocking
            // movement.
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(8f, 2f, 1f);
            intro.bossMusic = new AudioClip("boss_music", 120f);
            intro.cutsceneCamPos = Point("CutsceneCamPos", new Vector3(0f, 18f, 18f));
            intro.saucerFirstPos = Point("SaucerFirstPos", new Vector3(0f, 12f, 35f));
            intro.saucerFinalPos = Point("SaucerFinalPos", new Vector3(0f, 6f, 30f));
            GameObject saucers = new GameObject("Saucers");
            intro.saucer = Ui.Node("Saucer", saucers.transform, typeof(Ufo)).transform;
            intro.saucer.position = new Vector3(0f, 25f, 45f);
            intro.circleShooterSaucer = Ui.Node("CircleShooterSaucer", saucers.transform).transform;
            // The combat saucer waits hidden at the final marker, where the intro saucer's flight
            // ends.
            intro.circleShooterSaucer.position = intro.saucerFinalPos.position;
            intro.circleShooterSaucer.gameObject.SetActive(false);
            intro.saucer.gameObject.SetActive(false);
            // The Saucers parent is inactive as well, so neither saucer appears until the parent
            // is activated too.
            saucers.SetActive(false);
            intro.effects = new GameObject("BossEffects", typeof(ParticleSystem)).transform;
            intro.effects.position = intro.saucerFinalPos.position;
            intro.effects.gameObject.SetActive(false);
            intro.bossWall = new GameObject("BossWall");
            // The wall at z 8 stands 2 units on the start side of the trigger, 20 wide. It is
            // inactive until something turns it on to close the arena.
            intro.bossWall.transform.position = new Vector3(0f, 0f, 8f);
            var wall = intro.bossWall.AddComponent<BoxCollider>();
            wall.center = new Vector3(0f, 1.5f, 0f);
            wall.size = new Vector3(20f, 3f, 0.5f);
            intro.bossWall.SetActive(false);
        }

        /// <summary>
        /// Creates a bare named transform at the given position, used only as a marker point for
        /// the cinematic.
        /// </summary>
        static Transform Point(string name, Vector3 at)
        {
            Transform t = new GameObject(name).transform;
            t.position = at;
            return t;
        }
    }
}
