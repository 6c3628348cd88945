using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses spawned objects by name. A name is a Resources path of a prefab; an inactive object made
/// from it is taken back before a new one is instantiated.
/// </summary>
public static class PoolingManager
{
    private static Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    public static GameObject GetObject(string name, Vector3 position)
    {
        List<GameObject> objects;
        if (!pool.TryGetValue(name, out objects))
        {
            objects = new List<GameObject>();
            pool.Add(name, objects);
        }

        // Objects destroyed by a scene load compare equal to null and are dropped.
        objects.RemoveAll(o => o == null);

        foreach (GameObject pooled in objects)
        {
            if (!pooled.activeSelf)
            {
                pooled.transform.position = position;
                pooled.SetActive(true);
                return pooled;
            }
        }

        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab == null)
        {
            ConsoleManager.LogError("Pooling error: no prefab to spawn called " + name, false);
            return null;
        }

        GameObject created = Object.Instantiate(prefab, position, Quaternion.identity);
        created.name = prefab.name;
        objects.Add(created);
        return created;
    }

    public static void ReturnToPool(GameObject pooled)
    {
        if (pooled != null)
        {
            pooled.SetActive(false);
        }
    }

    public static void ReturnAllToPool()
    {
        foreach (List<GameObject> objects in pool.Values)
        {
            foreach (GameObject pooled in objects)
            {
                ReturnToPool(pooled);
            }
        }
    }
}
