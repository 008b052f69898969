// Stand-in for the Unity engine: Animator. No clips are played; it keeps the state last asked for with Play,
// which GetCurrentAnimatorStateInfo reports.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] string m_State;

        public void Play(string stateName) => m_State = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_State);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }

        // Matches the state's name or its "Layer.State" path.
        public bool IsName(string name) => state != null && (name == state || name.EndsWith("." + state, StringComparison.Ordinal));
    }
}
