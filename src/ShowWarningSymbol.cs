/*
 * Turns the symbol's gradient on. Turning it off paints the symbol black, but only if the gradient
 * was on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowWarningSymbol : MonoBehaviour
{

    public Image symbol;
    public UIGradientPP gradient;

    public void Show(bool b)
    {
        if (b)
        {
            gradient.enabled = true;
        }
        else
        {
            if (gradient.enabled)
            {
                gradient.enabled = false;
                symbol.color = Color.black;
            }
        }
    }
}
