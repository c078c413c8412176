using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of loaded prefabs by name for the units' parts ("getPrefabInstanceFormPool"): an
/// instance given back ("RetrievePrefabInstance") is hidden and handed out again for the same name.
/// </summary>
public class PrefabInstancePool
{
    private Dictionary<string, Stack<GameObject>> _pool = new Dictionary<string, Stack<GameObject>>();

    /// <summary>
    /// values[0] is the prefab's name.
    /// </summary>
    public object GetInstance(object[] values)
    {
        string name = (string)values[0];
        Stack<GameObject> free;
        while (_pool.TryGetValue(name, out free) && free.Count > 0)
        {
            GameObject instance = free.Pop();
            if (instance != null)
            {
                instance.SetActive(true);
                return instance;
            }
        }
        return Object.Instantiate(ioo.resourceManager.GetResource<GameObject>(name)) as GameObject;
    }

    /// <summary>
    /// values[0] is the instance, values[1] the prefab's name it was taken under.
    /// </summary>
    public object RetrieveInstance(object[] values)
    {
        GameObject instance = values[0] as GameObject;
        string name = (string)values[1];
        if (instance == null)
        {
            return null;
        }
        instance.SetActive(false);
        instance.transform.parent = null;
        Stack<GameObject> free;
        if (!_pool.TryGetValue(name, out free))
        {
            free = new Stack<GameObject>();
            _pool[name] = free;
        }
        free.Push(instance);
        return null;
    }
}
