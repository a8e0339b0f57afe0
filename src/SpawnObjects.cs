using UnityEngine;

/// <summary>
/// A spot on an endless-level piece that fills itself when the piece is placed: with a new copy of
/// one of its objects, made under the spot and listed in the piece's spawnedStuff (so it goes with
/// the piece), or, when carPool names a pool of ObjectPoolMulti, with an idle car of that pool, which
/// stays in the pool (QuadPlacer shifts it with the world) and is not listed.
/// </summary>
public class SpawnObjects : MonoBehaviour
{
    public GameObject[] objects;
    public int carPool = -1;

    public void SpawnStuff()
    {
        if (carPool >= 0)
        {
            foreach (GameObject car in ObjectPoolMulti.current.pools[carPool].objects)
            {
                if (!car.activeSelf)
                {
                    car.transform.position = transform.position;
                    car.transform.rotation = transform.rotation;
                    car.SetActive(true);
                    return;
                }
            }
            return;
        }
        GameObject stuff = Instantiate(objects[Random.Range(0, objects.Length)], transform.position, transform.rotation) as GameObject;
        stuff.transform.SetParent(transform);
        GetComponentInParent<EndlessPiece>().spawnedStuff.Add(stuff);
    }
}
