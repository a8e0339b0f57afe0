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
