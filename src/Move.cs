/*
 * Slides the object by velocity per second along world or local axes, using unscaled time so it
 * keeps moving while the time scale is zero.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    public Vector2 velocity;
    public bool isLocal;

    void Update()
    {
        if (!isLocal)
        {
            transform.Translate(velocity * Time.unscaledDeltaTime, Space.World);
        }
        else
        {
            transform.Translate(velocity * Time.unscaledDeltaTime,Space.Self);
        }
        
    }
}
