// Stand-in for the ObjectPool plug-in. The plug-in reuses instances only of a prefab that was given a
// pool, and nothing here creates one, so Spawn instantiates a new copy of the prefab, places it
// (position and rotation local to the parent) and activates it, and Recycle destroys the object.
using UnityEngine;

public static class ObjectPoolExtensions
{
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
        var obj = Object.Instantiate(prefab, parent, false);
        var t = obj.transform;
        t.localPosition = position;
        t.localRotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        if (obj != null) Object.Destroy(obj);
    }
}
