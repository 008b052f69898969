/*
 * Spawns copies of a prefab at a spawn point each time its timer finishes, up to maxSpawnCount.
 * Each copy can have a lifetime, a starting velocity and a burst of spawn particles.
 */
using UnityEngine;

public class BasicPrefabSpawner : MonoBehaviour
{
    public GameObject prefab;
    public bool hasRB2D;
    public Vector3 initialVelocity;
    public float spawnTime;
    public Transform spawnPoint;
    public float destroyTime;
    public int maxSpawnCount;
    public float randomYMaxOffset;

    public ParticleSystem spawnVFX;
    public int spawnVFXParticleCount;

    int spawnCount = 0;

    Timer spawnTimer;

    void Start()
    {
        spawnTimer = new Timer(spawnTime, false, true, false);
    }

    void Update()
    {
        spawnTimer.Update();
        if (spawnTimer.isFinished)
        {
            // A maxSpawnCount of 0 or less means no limit.
            if (spawnCount < maxSpawnCount || maxSpawnCount <= 0)
            {
                // The position is shifted by a random amount of up to randomYMaxOffset either way
                // along the point's up axis.
                GameObject g = Instantiate(prefab, spawnPoint.position + Random.Range(-randomYMaxOffset, randomYMaxOffset) * spawnPoint.up, spawnPoint.rotation);
                if (destroyTime > 0)
                    Destroy(g, destroyTime);
                if (hasRB2D)
                {
                    Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
                    // initialVelocity is given in the spawn point's local frame and is converted
                    // to world space here.
                    rb.velocity = spawnPoint.TransformDirection(initialVelocity);
                }
                if(spawnVFX != null)
                {
                    spawnVFX.Emit(spawnVFXParticleCount);
                }
                spawnCount++;
                // Once the limit is reached the timer is no longer reset, so no further spawns
                // happen.
                spawnTimer.Reset();
            }
        }
    }
}
