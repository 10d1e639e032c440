using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's effects: pooled ones by type (0 burst, 1 hit, 2 coins, 3 ground, 4 boss burst), which go
/// back to the pool when their clip ends, and the single screen effects (boom, ice, mad, double,
/// shield, obtain).
/// </summary>
public class ParticlePool : MonoBehaviour
{
    static ParticlePool particlePoolInstance;

    public static ParticlePool Instance
    {
        get { return particlePoolInstance; }
    }

    public GameObject[] effectPrefabs;
    public GameObject coinsExtraPrefab;
    public GameObject boomObj, iceObj, madObj, doubleObj, shieldObj, obtainObj;
    public int pooledAmount = 5;

    private List<GameObject>[] pooledEffects;
    private List<GameObject> pooledCoinsExtra = new List<GameObject>();
    private bool coinsExtra;

    void Awake()
    {
        particlePoolInstance = this;
        pooledEffects = new List<GameObject>[effectPrefabs.Length];
        for (int i = 0; i < effectPrefabs.Length; i++)
        {
            pooledEffects[i] = new List<GameObject>();
            for (int j = 0; j < pooledAmount; j++)
            {
                AddObject(pooledEffects[i], effectPrefabs[i]).SetActive(false);
            }
        }
    }

    GameObject AddObject(List<GameObject> list, GameObject prefab)
    {
        GameObject obj = (GameObject)Instantiate(prefab);
        obj.transform.SetParent(transform);
        list.Add(obj);
        return obj;
    }

    /// <summary>
    /// A free effect of the type at the position, scaled by the ball size; the caller activates it.
    /// A coins effect after SetCoinsExtra(true) is the extra one.
    /// </summary>
    public GameObject GetPooledObject(Vector3 pos, int type, int size = 0)
    {
        List<GameObject> list = pooledEffects[type];
        GameObject prefab = effectPrefabs[type];
        if (type == 2 && coinsExtra)
        {
            list = pooledCoinsExtra;
            prefab = coinsExtraPrefab;
        }
        GameObject obj = list.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = AddObject(list, prefab);
            obj.SetActive(false);
        }
        obj.transform.position = pos;
        float scale = 1 + Mathf.Max(size, 0) * 0.5f;
        obj.transform.localScale = new Vector3(scale, scale, scale);
        return obj;
    }

    public void SetCoinsExtra(bool extra)
    {
        coinsExtra = extra;
    }

    public void Boom()
    {
        boomObj.SetActive(true);
    }

    public void Ice()
    {
        iceObj.SetActive(true);
    }

    public void Mad()
    {
        madObj.SetActive(true);
    }

    public void ReleaseMad()
    {
        madObj.SetActive(false);
    }

    public void Double()
    {
        doubleObj.SetActive(true);
    }

    public void Shield(Vector3 pos)
    {
        shieldObj.transform.position = pos;
        shieldObj.SetActive(true);
    }

    public void ReleaseShield()
    {
        shieldObj.SetActive(false);
    }

    public void Obtain()
    {
        obtainObj.SetActive(true);
    }

    public void clear()
    {
        foreach (List<GameObject> list in pooledEffects)
        {
            foreach (GameObject obj in list)
            {
                obj.SetActive(false);
            }
        }
        foreach (GameObject obj in pooledCoinsExtra)
        {
            obj.SetActive(false);
        }
        boomObj.SetActive(false);
        iceObj.SetActive(false);
        madObj.SetActive(false);
        doubleObj.SetActive(false);
        shieldObj.SetActive(false);
    }
}
