/*
 * Object pool keyed by prefab: objects handed out come back active under the given parent, and
 * objects given back are deactivated and moved under the pool until the next request.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectGenerator : MonoSingleton<ObjectGenerator>
{
    /// <summary>
    /// Idle objects per prefab; the list end is the top of the stack.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> unusedObjects = new Dictionary<GameObject, List<GameObject>>();
    /// <summary>
    /// Records the prefab each pooled object came from, so an object given back joins the right
    /// idle list.
    /// </summary>
    private Dictionary<GameObject, GameObject> prefabOfObject = new Dictionary<GameObject, GameObject>();

    public GameObject GenerateObject(GameObject prefab, Transform parent)
    {
        List<GameObject> unused = GetUnusedObjects(prefab);
        if (unused.Count == 0)
        {
            return CreateObject(prefab, parent);
        }

        // The object given back last is handed out first, and removing from the list end avoids
        // shifting the others.
        GameObject obj = unused[unused.Count - 1];
        unused.RemoveAt(unused.Count - 1);
        // Passing false keeps the object's local position and scale rather than its world
        // placement.
        obj.transform.SetParent(parent, false);
        obj.SetActive(true);
        return obj;
    }

    public void UnActiveObject(GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(this.transform, false);
        // An object this pool did not create is only deactivated and parked here; it is never
        // handed out again.
        if (this.prefabOfObject.ContainsKey(obj))
        {
            GetUnusedObjects(this.prefabOfObject[obj]).Add(obj);
        }
    }

    public void GenerateInAdvance(GameObject prefab, int count)
    {
        List<GameObject> unused = GetUnusedObjects(prefab);
        // Counts idle objects already in the pool: with 3 idle and a count of 5, two are created
        // and parked.
        while (unused.Count < count)
        {
            UnActiveObject(CreateObject(prefab, this.transform));
        }
    }

    private GameObject CreateObject(GameObject prefab, Transform parent)
    {
        GameObject obj = Instantiate(prefab, parent);
        // Instantiate copies the prefab's active flag, so this makes new objects active even when
        // the prefab is saved inactive.
        obj.SetActive(true);
        this.prefabOfObject[obj] = prefab;
        return obj;
    }

    private List<GameObject> GetUnusedObjects(GameObject prefab)
    {
        if (!this.unusedObjects.ContainsKey(prefab))
        {
            this.unusedObjects[prefab] = new List<GameObject>();
        }
        // Objects destroyed with their scene are dropped.
        this.unusedObjects[prefab].RemoveAll(obj => obj == null);
        return this.unusedObjects[prefab];
    }
}
