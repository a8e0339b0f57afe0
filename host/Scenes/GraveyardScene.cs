// Scene 1, the Graveyard: a survival level, the shared level parts, waves of enemies, props and a gravestone ahead of the start.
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
        }
    }
}
