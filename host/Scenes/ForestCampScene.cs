// Scene 2, ForestCamp: a survival level around four torches, each a spawner whose trigger counts the players
// standing at it. The manager burns them down, recharges them, spends their points on waves (more at a dead
// torch), brings in enemy types by the minute and dims the sun as torches die; the HUD shows a meter per torch.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class ForestCampScene
    {
        public static void Build()
        {
            Level.Build(PlayerStartingPosition.StartType.SURVIVAL, Vector3.zero);
            GameObject gui = GameObject.Find("GUI");
            gui.GetComponent<GameGUI>().torchGroup = Ui.Rect("TorchGroup", gui.transform);
            var manager = new GameObject("ForestcampSpawnerManager").AddComponent<ForestcampSpawnerManager>();
            manager.sun = new GameObject("Sun", typeof(Light)).GetComponent<Light>();
            manager.torchGUIPrefab = Level.Prefab("TorchGUI", typeof(RectTransform), typeof(Torch_GUI));
            Ui.Rect("TorchBackground", manager.torchGUIPrefab.transform, typeof(Image));
            Ui.Rect("TorchMeter", manager.torchGUIPrefab.transform, typeof(Image));
            manager.enemyIntroTimes = new[] { Intro(Enemies.BasicZombie(), 0f), Intro(Enemies.Charger(), 1f), Intro(Enemies.Drone(), 2f),
                Intro(Enemies.FatZombie(), 4f), Intro(Enemies.Lich(), 6f) };
            Torch("East", new Vector3(6f, 0f, 0f), 40f);
            Torch("North", new Vector3(0f, 0f, 16f), 60f);
            Torch("West", new Vector3(-16f, 0f, 0f), 45f);
            Torch("South", new Vector3(0f, 0f, -16f), 15f);
        }

        static EnemyIntroTimes Intro(Enemy enemy, float minute)
        {
            return new EnemyIntroTimes { enemyPrefab = enemy, minute = minute };
        }

        /// <summary>A torch: its spawner with the trigger players stand in, the flame and, under it, the light.</summary>
        static void Torch(string position, Vector3 at, float charge)
        {
            var torch = new GameObject("Torch" + position).AddComponent<ForestcampSpawner>();
            torch.transform.position = at;
            torch.torchPosition = position;
            torch.timerStartValue = charge;
            torch.spawnRadius = 5f;
            Level.Trigger(torch.gameObject, 2.5f);
            GameObject flame = Ui.Node("Flame", torch.transform, typeof(ParticleSystem));
            flame.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            torch.myTorchLight = Ui.Node("TorchLight", flame.transform, typeof(Light)).GetComponent<Light>();
            torch.myTorchLight.intensity = 2f;
        }
    }
}
