/*
 * Holds an object's world scale at its starting value, cancelling parent scaling each frame.
 */
using UnityEngine;

public class LockScale : MonoBehaviour
{
    Vector3 initialScale;

    void Start()
    {
        initialScale = transform.lossyScale;
    }

    void LateUpdate()
    {
        Vector3 parentScale = transform.parent ? transform.parent.lossyScale : Vector3.one;
        // Example: initial scale 1 under parent scale 2 gives local 0.5.
        transform.localScale = new Vector3(initialScale.x / parentScale.x, initialScale.y / parentScale.y, initialScale.z / parentScale.z);
    }
}
