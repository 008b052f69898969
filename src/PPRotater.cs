/*
 * Swings the z rotation back and forth across angleRange in scaled time, so it freezes at time
 * scale zero.
 */
using System;
using UnityEngine;

public class PPRotater : MonoBehaviour
{
    public Range angleRange;
    public float speed;

	void Update ()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0,0, Mathf.PingPong(Time.time * speed, angleRange.max - angleRange.min) + angleRange.min));
	}
}
