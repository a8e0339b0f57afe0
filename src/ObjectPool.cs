using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps copies of one prefab for reuse. Items are tracked by the list, not as children, since
/// callers re-parent them.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject pooledObject;
    public int pooledAmount = 20;

    [HideInInspector]
    public List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// Runs after every Awake, so ObjectPoolList.current is already set for the items' own Awake.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < pooledAmount; i++)
        {
            Create();
        }
    }

    /// <summary>
    /// Returns an inactive item, making a new one when all are in use. The caller places it and
    /// activates it.
    /// </summary>
    public GameObject GetNextObject()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (!objects[i].activeSelf)
            {
                return objects[i];
            }
        }
        return Create();
    }

    public GameObject GetNextBullet()
    {
        return GetNextObject();
    }

    /// <summary>
    /// The copy is made active so its Awake has run before it is handed out, then put away.
    /// </summary>
    GameObject Create()
    {
        GameObject obj = Instantiate(pooledObject);
        obj.transform.SetParent(transform);
        obj.SetActive(true);
        obj.SetActive(false);
        objects.Add(obj);
        return obj;
    }
}
