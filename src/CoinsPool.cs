/*
 * Keeps pooledAmount coin objects under this transform, created inactive in Awake, and hands out
 * idle ones. GetPooledObject returns the first inactive coin, or adds a new inactive one when all
 * are in use, leaving activation to the caller; clear deactivates every coin.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinsPool : MonoBehaviour
{
    static CoinsPool coinsPoolInstance;

    public static CoinsPool Instance
    {
        get { return coinsPoolInstance; }
    }

    public GameObject coinPrefab;
    public int pooledAmount = 20;
    private List<GameObject> pooledCoins = new List<GameObject>();

    void Awake()
    {
        coinsPoolInstance = this;
        for (int i = 0; i < pooledAmount; i++)
        {
            AddObject().SetActive(false);
        }
    }

    GameObject AddObject()
    {
        GameObject obj = (GameObject)Instantiate(coinPrefab);
        obj.transform.SetParent(transform);
        pooledCoins.Add(obj);
        return obj;
    }

    public GameObject GetPooledObject()
    {
        foreach (GameObject obj in pooledCoins)
        {
            if (!obj.activeSelf)
            {
                return obj;
            }
        }
        // The pool only grows; coins made here stay for reuse.
        GameObject added = AddObject();
        added.SetActive(false);
        return added;
    }

    public void clear()
    {
        foreach (GameObject obj in pooledCoins)
        {
            obj.SetActive(false);
        }
    }
}
