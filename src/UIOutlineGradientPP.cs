using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies a gradient cycle on an outline
/// </summary>
public class UIOutlineGradientPP : MonoBehaviour
{
    public Gradient gradient;
    public float speed;

    private Outline o;

    private void Start()
    {
        o = GetComponent<Outline>();
    }

    private void Update()
    {
        // Same cycle as UIGradientPP, applied to the outline colour and running in unscaled time.
        o.effectColor = gradient.Evaluate(Mathf.PingPong(Time.unscaledTime * speed, 1));
    }
}
