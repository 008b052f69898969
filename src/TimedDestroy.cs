/*
 * Destroys its GameObject time seconds after the component's Start runs.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour
{
    public float time;

    private void Start()
    {
        Destroy(gameObject, time);
    }
}
