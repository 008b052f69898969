/*
 * Pools prefab clones and places them on a circle of radius distanceFromPlayer around the world
 * origin. A coroutine spawns one at intervals while active is set, up to a cap scaled by
 * difficultyMultiplier. Update counts active children and reports through whileAlive. Spawn also
 * schedules a tip the first time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Spawner : MonoBehaviour
{
    public GameObject prefab;
    public Transform pool;
    public int startCount;
    public float distanceFromPlayer;
    [HideInInspector] public List<GameObject> pooledObjects = new List<GameObject>();
    public float difficultyMultiplier = 1f;
    public float initialSpawnInterval;
    public int initialMaxCount;
    public Tip spawnFirstTimeTip;
    public bool active = false;
    public int count = 0;

    public UnityEvent onSpawn;
    private int lastCount = 0;
    private bool isFirstTime = true;
    public BoolUEvent whileAlive;

    private void Awake()
    {
        // Clones of an inactive prefab start inactive, so only GetFreeObject switches them on.
        prefab.SetActive(false);

    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < startCount; i++)
        {
            // Normalizing the random point keeps the direction and puts every clone exactly
            // distanceFromPlayer out.
            Vector2 position = Random.insideUnitCircle.normalized * distanceFromPlayer;
            var obj = Instantiate(prefab, position, Quaternion.identity, pool);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }

        StartCoroutine(SpawnPooled());
    }

    public void Reset()
    {
        StopAllCoroutines();
        StartCoroutine(SpawnPooled());
    }

    private IEnumerator SpawnPooled()
    {
        while (true)
        {
            yield return new WaitUntil(() => active);
            // Difficulty shortens the wait: interval 4 at multiplier 2 waits 2 s. The second
            // WaitUntil skips spawning if active was cleared during the wait.
            yield return new WaitForSeconds(initialSpawnInterval / difficultyMultiplier);
            yield return new WaitUntil(() => active);

            // The cap scales too: initialMaxCount 5 at multiplier 1.2 rounds to 6.
            if (count < Mathf.RoundToInt(initialMaxCount * difficultyMultiplier))
                Spawn();
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Counts this transform's active children, not pooledObjects.
        count = 0;
        foreach (var child in transform)
            if (((Transform)child).gameObject.activeInHierarchy)
                count += 1;
        // whileAlive fires every frame while any are alive, plus once with false on the frame the
        // count drops to zero.
        if (count > 0 || lastCount != count)
            whileAlive.Invoke(count > 0);
        lastCount = count;
    }

    /// <summary>
    /// This count parameter hides the field of the same name. After the first call, ShowTip runs 4
    /// s later.
    /// </summary>
    public void Spawn(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            InitializeObject(GetFreeObject());

            onSpawn.Invoke();
        }
        if (isFirstTime)
            Invoke("ShowTip", 4);
        isFirstTime = false;
    }

    /// <summary>
    /// Unlike Spawn, these skip InitializeObject and use the given position.
    /// </summary>
    public void SpawnAt(Vector2 position)
    {
        GetFreeObject().transform.position = position;
        onSpawn.Invoke();
    }

    public GameObject SpawnAt(Vector2 position, float rot)
    {
        var go = GetFreeObject();
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0, 0, rot);
        onSpawn.Invoke();
        return go;
    }

    private void InitializeObject(GameObject o)
    {
        Vector2 position = Random.insideUnitCircle.normalized * distanceFromPlayer;
        o.transform.position = position;
    }

    /// <summary>
    /// Reuses the first inactive pooled object, otherwise grows the pool by one clone.
    /// </summary>
    private GameObject GetFreeObject()
    {
        foreach (var go in pooledObjects)
        {
            if (!go.activeInHierarchy)
            {
                go.SetActive(true);
                return go;
            }
        }

        Vector2 position = Random.insideUnitCircle.normalized * distanceFromPlayer;
        var obj = Instantiate(prefab, position, Quaternion.identity, pool);
        obj.SetActive(true);
        pooledObjects.Add(obj);
        return obj;
    }

    private void ShowTip()
    {
        Common.tipManager.QueueTip(spawnFirstTimeTip);
    }

}
