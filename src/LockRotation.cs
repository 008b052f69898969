/*
 * Restores the start-time world rotation after every frame's updates, cancelling any rotation.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour
{
    Quaternion initialRot;
    private void Start()
    {
        initialRot = transform.rotation;
    }

    void LateUpdate()
    {
        transform.rotation = initialRot;
    }

}
