using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of ball objects (EnemyObject, holding an Enemy and its ElecEnemy), parented under this object;
/// an inactive object is free.
/// </summary>
public class EnemysPool : MonoBehaviour
{
    static EnemysPool enemysPoolInstance;

    public static EnemysPool Instance
    {
        get { return enemysPoolInstance; }
    }

    public GameObject enemyPrefab;
    public int pooledAmount = 10;
    private List<GameObject> pooledEnemys = new List<GameObject>();

    void Awake()
    {
        enemysPoolInstance = this;
    }

    void Start()
    {
        for (int i = 0; i < pooledAmount; i++)
        {
            AddObject().SetActive(false);
        }
    }

    GameObject AddObject()
    {
        GameObject obj = (GameObject)Instantiate(enemyPrefab);
        obj.transform.SetParent(transform);
        pooledEnemys.Add(obj);
        return obj;
    }

    /// <summary>
    /// Returns a free ball without activating it; the pool grows when every ball is in use.
    /// </summary>
    public GameObject GetPooledObject()
    {
        foreach (GameObject obj in pooledEnemys)
        {
            if (!obj.activeSelf)
            {
                return obj;
            }
        }
        GameObject added = AddObject();
        added.SetActive(false);
        return added;
    }

    List<Enemy> ActiveEnemys()
    {
        List<Enemy> list = new List<Enemy>();
        foreach (GameObject obj in pooledEnemys)
        {
            if (obj.activeInHierarchy)
            {
                list.Add(obj.GetComponent<EnemyObject>().enemy);
            }
        }
        return list;
    }

    public int ActiveCount()
    {
        return ActiveEnemys().Count;
    }

    public void clear()
    {
        foreach (GameObject obj in pooledEnemys)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// A bomb: every ball on screen bursts at once, without counting as broken.
    /// </summary>
    public void boomClear()
    {
        foreach (Enemy enemy in ActiveEnemys())
        {
            enemy.CheckBoomRemove();
        }
    }

    public void hideNum()
    {
        foreach (Enemy enemy in ActiveEnemys())
        {
            enemy.numObj.SetActive(false);
        }
    }

    public void ice()
    {
        foreach (Enemy enemy in ActiveEnemys())
        {
            enemy.Ice();
        }
    }

    public void releaseIce()
    {
        foreach (Enemy enemy in ActiveEnemys())
        {
            enemy.ReleaseIce();
        }
    }
}
