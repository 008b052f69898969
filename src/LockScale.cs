using UnityEngine;

public class LockScale : MonoBehaviour
{
    Vector3 initialScale;

    void Start()
    {
        initialScale = transform.lossyScale;
    }

    /// <summary>
    /// Runs after every Update, so scale changes made there get overwritten.
    /// </summary>
    void LateUpdate()
    {
        transform.localScale = initialScale;
    }
}
