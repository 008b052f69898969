using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class JugglerAch : MonoBehaviour
{
    public Spawner spawner;

    public static bool metalJuggle;
    private float time = 0;
    // Update is called once per frame
    void Update()
    {
        // Condition to even the attempt
        if (!metalJuggle && spawner.count >= 2)
        {
            // List of active metallic triangle
            var activeMetals = spawner.pooledObjects.FindAll(
                delegate (GameObject o)
                {
                    return o.activeInHierarchy;
                });

            // if at least 2 of them are visible, accumulate time else reset time
            if (activeMetals.Count(
                delegate (GameObject o)
                {
                    return o.GetComponent<TimedDisableOffScreen>().sr.isVisible;
                }) >= 2)
            {
                time += Time.deltaTime;
            }
            else
            {
                time = 0;
            }
        }
        // Bad condition, just reset the counter
        else
        {
            time = 0;
        }

        // Needs 60 seconds in a row with two or more pooled objects visible; once set, the static
        // flag stays true.
        if (time >= 60)
        {
            metalJuggle = true;
        }
    }
}
