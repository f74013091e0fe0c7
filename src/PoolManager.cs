/*
 * Keeps a list of created instances for each prefab and hands back one that is switched off before
 * creating a new one. An object goes back to the pool just by being deactivated, and the pooled
 * object keeps its list until it is destroyed. Get only works once Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out instances of prefabs, reusing those that were switched off.
/// </summary>
public class PoolManager : MonoBehaviour
{
    private static PoolManager sInstance;

    public static PoolManager Get
    {
        get { return sInstance; }
    }

    private readonly Dictionary<GameObject, List<GameObject>> mPool = new Dictionary<GameObject, List<GameObject>>();

    private void Awake()
    {
        sInstance = this;
    }

    public GameObject GetObject(GameObject prefab)
    {
        List<GameObject> instances;
        if (!mPool.TryGetValue(prefab, out instances))
        {
            instances = new List<GameObject>();
            mPool.Add(prefab, instances);
        }

        // Destroyed instances leave the pool.
        instances.RemoveAll(o => !o);

        // An instance counts as free when it is switched off itself (activeSelf), whatever its
        // parents' state.
        GameObject instance = instances.Find(o => !o.activeSelf);
        if (instance == null)
        {
            instance = Instantiate(prefab);
            instances.Add(instance);
        }
        instance.SetActive(true);
        return instance;
    }
}
