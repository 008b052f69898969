/*
 * Pulses localScale between its starting value and that value multiplied by targetScale, following
 * an |sin| curve over scaled or unscaled time.
 */
using UnityEngine;

public class ScalerAnimation : MonoBehaviour
{

    public Vector3 targetScale;
    public float speed;
    public bool useUnscaledTime;

    private Vector3 initialScale;

    // Use this for initialization
    void Start()
    {
        initialScale = transform.localScale;

        // Stores the extra beyond 1. Example: with a start scale of 2 and a target of 1.5, the
        // scale swings between 2 and 2 + 2 * 0.5 = 3.
        targetScale -= Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        if (!useUnscaledTime)
        {
            transform.localScale = Vector3.Scale(initialScale, (targetScale * Mathf.Abs(Mathf.Sin(Time.time * speed)))) + initialScale;
        }
        else
        {
            transform.localScale = Vector3.Scale(initialScale, (targetScale * Mathf.Abs(Mathf.Sin(Time.unscaledTime * speed)))) + initialScale;
        }
    }
}
