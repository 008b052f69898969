/*
 * Each frame, tints its sprite with the half-transparent complementary color of the linked
 * asteroid's current color key.
 */
using UnityEngine;

public class AsteroidGuide : MonoBehaviour
{
    SpriteRenderer sr;

    public Hazard asteroid;

    float complementaryKey;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        sr.color = ColorManager.GetComplementaryColor(asteroid.colorKey, out complementaryKey).SetAlpha(.5f);
    }
}
