// Stand-in for Cartoon FX's CFX_SpawnSystem, written from the game's calls: a plain pool of
// prefab instances. An instance comes back to the pool once the effect has played (one second).
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem
{
    private class Pooled
    {
        public GameObject instance;
        public float takenAt;
    }

    private static readonly Dictionary<GameObject, List<Pooled>> pools = new Dictionary<GameObject, List<Pooled>>();

    /// <summary>A free instance of the prefab, made when none is free; activated when asked.</summary>
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
    {
        List<Pooled> pool;
        if (!pools.TryGetValue(sourceObj, out pool))
        {
            pool = new List<Pooled>();
            pools[sourceObj] = pool;
        }
        pool.RemoveAll(p => p.instance == null);
        Pooled free = pool.Find(p => Time.time - p.takenAt >= 1f);
        if (free == null)
        {
            free = new Pooled { instance = (GameObject)Object.Instantiate(sourceObj) };
            pool.Add(free);
        }
        free.takenAt = Time.time;
        free.instance.SetActive(activateObject);
        Engine.Notice("effect " + sourceObj.name);
        return free.instance;
    }
}
