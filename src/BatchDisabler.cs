/*
 * Waits delay seconds after starting, then deactivates every object listed in gos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatchDisabler : MonoBehaviour
{
    public GameObject[] gos;
    public float delay;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        foreach (GameObject go in gos)
        {
            go.SetActive(false);
        }
    }
}
