/*
 * On Awake, keeps the object active only when enable matches toxic mode; missing settings count as
 * non-toxic.
 */
using UnityEngine;

public class OnToxicToggle : MonoBehaviour
{
    public bool enable;
    void Awake()
    {
        if (Common.settings && Common.settings.isToxic)
        {
            gameObject.SetActive(enable);
        }
        else
        {
            gameObject.SetActive(!enable);
        }
    }
}
