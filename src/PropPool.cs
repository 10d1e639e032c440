/*
 * Keeps six pools of prop objects under this transform, indexed 0 to 5 in the order ice, bomb,
 * mad, life, double, shield. Awake publishes the instance, Start fills each pool with five
 * inactive copies, GetPooledObject hands out an inactive object or grows the pool, and clear
 * deactivates every active prop. An object counts as free while it is inactive in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropPool : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it is null before then, and the last instance to wake replaces any earlier
    /// one.
    /// </summary>
    static PropPool propsPoolInstance;

    public static PropPool Instance {
        get {
            return propsPoolInstance;
        }
    }

    void Awake() {
        propsPoolInstance = this;
    }

    public GameObject propIcePrefab;
    public GameObject propBombPrefab;
    public GameObject propMadPrefab;
    public GameObject propLifePrefab;
    public GameObject propDoublePrefab;
    public GameObject propShieldPrefab;

    private List<GameObject>[] pooledProp = new List<GameObject>[6]{
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
        new List<GameObject>(),
    };

    /// <summary>
    /// Left at its default of false here, so GetPooledObject grows a pool instead of returning
    /// null.
    /// </summary>
    private bool lockPoolSize;

    private int pooledAmount = 5;

    /// <summary>
    /// One scan start shared by all six pools, so handing out one type shifts where the next search
    /// of another type begins; each scan wraps it by that pool's own count.
    /// </summary>
    private int currentIndex = 0;

    /// <summary>
    /// Prefabs by pool index, used to grow a pool, so their order must match pooledProp; filled in
    /// Start.
    /// </summary>
    private List<GameObject> propObjects;

    // Use this for initialization
    void Start() {
        propObjects = new List<GameObject>();
        propObjects.Add(propIcePrefab);
        propObjects.Add(propBombPrefab);
        propObjects.Add(propMadPrefab);
        propObjects.Add(propLifePrefab);
        propObjects.Add(propDoublePrefab);
        propObjects.Add(propShieldPrefab);

        for(int i = 0; i<pooledAmount; i++) {
            GameObject obj = (GameObject)Instantiate(propIcePrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            pooledProp[0].Add(obj);

            obj = (GameObject)Instantiate(propBombPrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            pooledProp[1].Add(obj);

            obj = (GameObject)Instantiate(propMadPrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            pooledProp[2].Add(obj);

            obj = (GameObject)Instantiate(propLifePrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            pooledProp[3].Add(obj);

            obj = (GameObject)Instantiate(propDoublePrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            pooledProp[4].Add(obj);

            obj = (GameObject)Instantiate(propShieldPrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            pooledProp[5].Add(obj);
        }
    }

    public GameObject GetPooledObject(int propIdx) {
        //1 looking for an inactive object
        for(int i = 0; i < pooledProp[propIdx].Count; i++) {
            // The scan wraps from currentIndex: with 5 objects and currentIndex 3 it checks 3, 4,
            // 0, 1, 2, and the index after a hit becomes the next start.
            int targetedIndex = (currentIndex + i) % pooledProp[propIdx].Count;

            if(!pooledProp[propIdx][targetedIndex].activeInHierarchy) {
                currentIndex = (targetedIndex + 1) % pooledProp[propIdx].Count;

                return pooledProp[propIdx][targetedIndex];
            }
        }

        //2 now if pool is not allowed to grow , return null
        if(!lockPoolSize) {
            // New objects are not set inactive here, unlike those made in Start, so they keep the
            // prefab's active state.
            GameObject obj = (GameObject)Instantiate(propObjects[propIdx]);
            obj.transform.SetParent(transform);
            pooledProp[propIdx].Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Every active pooled object is deactivated and so becomes free again; the lists keep their
    /// size.
    /// </summary>
    public void clear() {
        for(int i = 0; i < pooledProp.Length; i++) {
            for(int j = 0; j < pooledProp[i].Count; j++) {
                if(pooledProp[i][j].activeInHierarchy) {
                    pooledProp[i][j].SetActive(false);
                }
            }
        }
    }
}
