// Stand-in for the ObjectPool plug-in: Spawn reuses a recycled instance of the prefab or instantiates
// one, places it (position and rotation local to the parent) and activates it; Recycle deactivates a
// spawned instance and keeps it for reuse, and destroys one that was not spawned.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
    static GameObject poolRoot;

    static ObjectPoolExtensions()
    {
        UnityPlayer.Resetting += () =>
        {
            prefabOf.Clear();
            pooled.Clear();
        };
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        return Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        return Spawn(prefab, parent, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (pooled.TryGetValue(prefab, out list))
        {
            list.RemoveAll(o => o == null);
            if (list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, parent, false);
            prefabOf[obj] = prefab;
        }
        var t = obj.transform;
        if (t.parent != parent) t.SetParent(parent, false);
        t.localPosition = position;
        t.localRotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (obj == null) return;
        if (!prefabOf.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        List<GameObject> list;
        if (!pooled.TryGetValue(prefab, out list)) pooled[prefab] = list = new List<GameObject>();
        if (list.Contains(obj)) return;
        obj.SetActive(false);
        if (poolRoot == null) poolRoot = new GameObject("ObjectPool");
        obj.transform.SetParent(poolRoot.transform, false);
        list.Add(obj);
    }
}
