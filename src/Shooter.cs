/*
 * An enemy that fires coloured shots from its spawn points in turn while its first colour display
 * is visible. Initialize resets the spawn index and starts the firing coroutine, and Reset stops
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : Enemy
{
    [Header("Shooter Data")]
    public float fireRate;
    public GameObject shotPrefab;
    public Transform[] spawns;
    private int spawnIndex;

    public override void Start()
    {
        base.Start();
    }

    protected override void Initialize()
    {
        base.Initialize();
        spawnIndex = 0;
        StartCoroutine(Fire());
    }

    protected override void Reset()
    {
        base.Reset();
        StopAllCoroutines();
    }

    private IEnumerator Fire()
    {
        while (true)
        {

            // While not visible the loop only waits a frame and checks again.
            if (colorDisplays[0].isVisible)
            {
                var shot = Instantiate(shotPrefab, spawns[spawnIndex].position, spawns[spawnIndex].rotation);
                // The shooter passes its own object as the bolt's ignore target and tints the shot
                // its current colour.
                shot.GetComponent<Bolt>().ignore = gameObject;
                spawnIndex++;
                shot.GetComponent<SpriteRenderer>().color = color;
                if (spawnIndex >= spawns.Length)
                    spawnIndex = 0;
                // The gap is 1/fireRate seconds, so fireRate 2 gives 0.5 s, plus the frame from
                // the yield below.
                yield return new WaitForSeconds(1 / fireRate);
            }

            yield return null;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
