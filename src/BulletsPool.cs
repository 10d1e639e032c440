using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of bullets: type 0 normal, type 1 the mad bullets of tank 12.
/// </summary>
public class BulletsPool : MonoBehaviour
{
    static BulletsPool bulletsPoolInstance;

    public static BulletsPool Instance
    {
        get { return bulletsPoolInstance; }
    }

    public GameObject[] bulletPrefabs;
    public int pooledAmount = 20;
    private List<GameObject>[] pooledBullets;

    void Awake()
    {
        bulletsPoolInstance = this;
        pooledBullets = new List<GameObject>[bulletPrefabs.Length];
        for (int i = 0; i < bulletPrefabs.Length; i++)
        {
            pooledBullets[i] = new List<GameObject>();
            for (int j = 0; j < pooledAmount; j++)
            {
                AddObject(i).SetActive(false);
            }
        }
    }

    GameObject AddObject(int type)
    {
        GameObject obj = (GameObject)Instantiate(bulletPrefabs[type]);
        obj.transform.SetParent(transform);
        pooledBullets[type].Add(obj);
        return obj;
    }

    /// <summary>
    /// Returns a free bullet of the type without activating it; the pool grows when all are flying.
    /// </summary>
    public GameObject GetPooledObject(int type)
    {
        foreach (GameObject obj in pooledBullets[type])
        {
            if (!obj.activeSelf)
            {
                return obj;
            }
        }
        GameObject added = AddObject(type);
        added.SetActive(false);
        return added;
    }

    public void clear()
    {
        foreach (List<GameObject> list in pooledBullets)
        {
            foreach (GameObject obj in list)
            {
                obj.SetActive(false);
            }
        }
    }
}
