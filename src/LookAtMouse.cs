using UnityEngine;

public class LookAtMouse : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // With a perspective camera and z of 0 this returns the camera position, so the aim relies
        // on an orthographic camera.
        var dir = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        transform.SmoothLookAt2D(dir, speed);
    }
}
