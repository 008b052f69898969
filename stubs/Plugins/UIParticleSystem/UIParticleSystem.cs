// Stand-in for the UIParticleSystem UI effect component: keeps whether it plays; no particles are drawn.
using UnityEngine;

public class UIParticleSystem : MonoBehaviour
{
    public bool isPlaying;
}
