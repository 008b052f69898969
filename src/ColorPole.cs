using UnityEngine;

/// <summary>
/// A lens: a laser or missile passing through it takes its colour. Start binds a random colour
/// once per activation, so SecurityDevice can call it before reading the colour.
/// </summary>
public class ColorPole : MonoBehaviour
{
    [HideInInspector]
    public Color color;
    [HideInInspector]
    public float colorKey;

    bool hasColor;

    public void Start()
    {
        if (!hasColor)
        {
            color = ColorManager.BindRandomColor(out colorKey);
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr)
                sr.color = color;
            hasColor = true;
        }
    }

    void OnDisable()
    {
        hasColor = false;

        // Switched off by itself rather than with its parent: the pole has been destroyed.
        if (!gameObject.activeSelf && Common.bossHealthDisplay && Common.bossHealthDisplay.boss is Boss3)
            Boss3.colorPoleDestroyed = true;
    }
}
