/*
 * Spins the transform every frame by angularSpeed degrees per second, either in place or in orbit
 * around another transform, optionally on unscaled time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    [Tooltip("Vector which defines at which velocity (°/s) the transform should be rotated")]
	public Vector3 angularSpeed;
    [Tooltip("Defines if the transform should be rotated within the orbit of another transform")]
    public Transform around;
    [Tooltip("Defines the cosine factor that alter the speed of the rotation. Leave this to 0 if you don't want it.")]
    public float cosFactor;
    public bool unscaledTime;

	void Update ()
	{
        if (around == null)
        {
            // Speed factor is |cos(cosFactor * t)| + cosFactor. With 0 it is a constant 1; with
            // 0.5 it swings between 0.5 and 1.5.
            transform.Rotate(angularSpeed * (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * (Mathf.Abs(Mathf.Cos(cosFactor * Time.time)) + cosFactor));
        }
        else
        {
            // The orbit axis is angularSpeed's direction, and its magnitude is the rate.
            transform.RotateAround(around.position, angularSpeed.normalized, angularSpeed.magnitude * (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * (Mathf.Abs(Mathf.Cos(cosFactor * Time.time)) + cosFactor));
        }
	}
}
