// Stand-in for the Unity engine: Time. The host's Step(dt) advances it: deltaTime = dt * timeScale,
// unscaledDeltaTime = dt (kept in double inside, so long runs do not drift).
namespace UnityEngine
{
    public sealed class Time
    {
        internal static double s_Time, s_UnscaledTime;

        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_UnscaledTime += dt;
            s_Time += deltaTime;
        }

        internal static void ResetState()
        {
            s_Time = s_UnscaledTime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }
}
