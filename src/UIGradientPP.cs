using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies a gradient cycle on a graphic (image, text etc)
/// </summary>
public class UIGradientPP : MonoBehaviour
{
    public Gradient gradient;
    public float speed;

    private Graphic g;

    private void Start()
    {
        g = GetComponent<Graphic>();
    }

    private void Update()
    {
        // PingPong runs 0 → 1 → 0, so the gradient plays forward and then back, with a period of 2
        // / speed seconds. Unscaled time keeps it cycling while paused.
        g.color = gradient.Evaluate(Mathf.PingPong(Time.unscaledTime * speed, 1));
    }
}
