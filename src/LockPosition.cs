using UnityEngine;

public class LockPosition : MonoBehaviour
{
    Vector3 iniPos;
    void Start()
    {
        // The world position is taken in Start and forced back after every Update, so parent
        // motion and scripts cannot move this object.
        iniPos = transform.position;
    }
    // Update is called once per frame
    void LateUpdate()
    {
        transform.position = iniPos;
    }
}
