// Stand-in for the Unity engine: Animator. No clips are played; Play only names the state to go to.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }
}
