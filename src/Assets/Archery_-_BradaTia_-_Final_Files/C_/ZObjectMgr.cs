/*
 * Pools clones of objects loaded by name through Resources.Load, and an inactive clone counts as
 * free. Spawn2D places and activates the first free clone, adding one clone when none is free.
 * ResetAll frees every clone by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZObjectMgr : ZSingleton<ZObjectMgr>
{
    private Dictionary<string, List<GameObject>> m_listPools = new Dictionary<string, List<GameObject>>();
    private Dictionary<string, GameObject> m_listRoots = new Dictionary<string, GameObject>();

    public void AddNewObject(string name, int count, GameObject root)
    {
        if (!m_listPools.ContainsKey(name))
            m_listPools[name] = new List<GameObject>();

        // Each call replaces the root, so only clones made afterwards go under the new parent.
        m_listRoots[name] = root;

        for (int i = 0; i < count; i++)
        {
            AddClone(name);
        }
    }

    private GameObject AddClone(string name)
    {
        GameObject clone = Instantiate(Resources.Load<GameObject>(name));
        if (m_listRoots[name] != null)
            clone.transform.parent = m_listRoots[name].transform;
        clone.SetActive(false);
        m_listPools[name].Add(clone);
        return clone;
    }

    public GameObject Spawn2D(string name, Vector3 position)
    {
        if (!m_listPools.ContainsKey(name))
            AddNewObject(name, 0, null);

        GameObject spawn = m_listPools[name].Find(clone => !clone.activeSelf);
        if (spawn == null)
            spawn = AddClone(name);

        spawn.transform.position = position;
        spawn.SetActive(true);
        return spawn;
    }

    public void ResetAll()
    {
        foreach (List<GameObject> pool in m_listPools.Values)
        {
            foreach (GameObject clone in pool)
            {
                clone.SetActive(false);
            }
        }
    }
}
