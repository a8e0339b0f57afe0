using UnityEngine;

/// <summary>
/// Groups of pre-made objects, such as the endless level's cars, reached through current.
/// </summary>
public class ObjectPoolMulti : MonoBehaviour
{
    public static ObjectPoolMulti current;

    public ObjectPoolSerializable[] pools;

    void Awake()
    {
        current = this;
    }
}
