using UnityEngine;

/// <summary>
/// A spot on an endless-level piece that fills itself with props when the piece is placed.
/// </summary>
public class SpawnObjects : MonoBehaviour
{
    public void SpawnStuff()
    {
    }
}
