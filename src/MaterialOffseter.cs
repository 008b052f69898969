/*
 * Scrolls the renderer's main texture offset by offsetSpeed per second, either on the shared
 * material or on its own copy.
 */
using UnityEngine;

public class MaterialOffseter : MonoBehaviour
{
    public Vector2 offsetSpeed;
    public bool useShared;
    Material m;

    void Start ()
    {
        if(useShared)
            m = GetComponent<Renderer>().sharedMaterial;
        else
            m = GetComponent<Renderer>().material;
    }

    void Update ()
    {
        m.mainTextureOffset += offsetSpeed * Time.deltaTime;
    }
}
