// Stands in for Cartoon FX's CFX_SpawnSystem (the effects pool): our own small replacement that keeps
// the instances of each effect prefab and hands out an inactive one again before making a new one.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
    private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(sourceObj, out pool))
        {
            pool = new List<GameObject>();
            pools[sourceObj] = pool;
        }
        // instances of an unloaded scene are gone
        pool.RemoveAll(obj => obj == null);

        GameObject next = pool.Find(obj => !obj.activeSelf);
        if (next == null)
        {
            next = (GameObject)Instantiate(sourceObj);
            pool.Add(next);
        }
        next.SetActive(activateObject);
        return next;
    }
}
