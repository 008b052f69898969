/*
 * Sweeps an image's fill back and forth between fillRange min and max in unscaled time; offset
 * shifts the starting point.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PPFiller : MonoBehaviour
{
    public float speed;
    public Range fillRange;
    public float offset;
    Image image;

    void Start()
    {
        image = GetComponent<Image>();
    }

	void Update ()
    {
        image.fillAmount = Mathf.PingPong(Time.unscaledTime * speed + offset, fillRange.max - fillRange.min) + fillRange.min;
    }
}
