using UnityEngine;

/// <summary>
/// One group of pre-made objects in an ObjectPoolMulti.
/// </summary>
[System.Serializable]
public class ObjectPoolSerializable
{
    public GameObject[] objects;
}
