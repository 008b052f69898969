/*
 * Copies the parent's sprite color onto this sprite every frame, so it follows any tint changes.
 */
using UnityEngine;

public class MiscCorrectColor : MonoBehaviour
{
    SpriteRenderer sr;
    SpriteRenderer parentsr;
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        parentsr = transform.parent.GetComponent<SpriteRenderer>();
    }

    void Update ()
    {
        sr.color = parentsr.color;
    }
}
