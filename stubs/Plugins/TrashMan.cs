// Stand-in for the TrashMan pooling plug-in: spawn reuses a despawned copy of the prefab or instantiates one and
// activates it; despawn deactivates the object and keeps it under the pool's object for reuse.
using System.Collections.Generic;
using UnityEngine;

public static class TrashMan
{
    private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    private static GameObject bin;

    public static GameObject spawn(GameObject prefab)
    {
        Stack<GameObject> pool;
        GameObject go = null;
        if (pools.TryGetValue(prefab, out pool))
        {
            while (go == null && pool.Count > 0)
            {
                go = pool.Pop();
            }
        }
        if (go == null)
        {
            go = Object.Instantiate(prefab);
            prefabOf[go] = prefab;
        }
        go.transform.SetParent(null);
        go.SetActive(true);
        return go;
    }

    public static GameObject spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = spawn(prefab);
        go.transform.position = position;
        go.transform.rotation = rotation;
        return go;
    }

    public static void despawn(GameObject go)
    {
        if (bin == null)
        {
            bin = new GameObject("TrashMan");
        }
        go.SetActive(false);
        go.transform.SetParent(bin.transform);
        GameObject prefab;
        if (prefabOf.TryGetValue(go, out prefab))
        {
            if (!pools.ContainsKey(prefab))
            {
                pools[prefab] = new Stack<GameObject>();
            }
            pools[prefab].Push(go);
        }
    }
}
