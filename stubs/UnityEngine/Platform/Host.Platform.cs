// Stand-in for the Unity engine: the platform part of the host's driver class (see the core part of Host for the frame
// loop). Here the host sets what a player's machine would provide: keys, mouse, axes, platform, network, the Random
// seed and the PlayerPrefs file, and reads the GUI labels drawn.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Presses or releases a key; GetKeyDown reports the press during the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) => Input.SetKey(key, pressed);
        /// <summary>Presses or releases mouse button 0 (left), 1 (right) or 2 (middle).</summary>
        public static void SetMouseButton(int button, bool pressed) => Input.SetKey(KeyCode.Mouse0 + button, pressed);
        /// <summary>Mouse position in screen pixels (origin bottom left).</summary>
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        /// <summary>Sets an input axis, e.g. "Mouse ScrollWheel"; the mouse axes go back to 0 after a frame.</summary>
        public static void SetAxis(string axisName, float value) => Input.SetAxis(axisName, value);
        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
        public static void SetInternetReachability(NetworkReachability reachability) => Application.internetReachability = reachability;
        public static void SetSeed(int seed) => Random.InitState(seed);
        /// <summary>Loads PlayerPrefs from this file (empty when missing); PlayerPrefs.Save and quitting write it.</summary>
        public static void SetPrefsFile(string path) => PlayerPrefs.Load(path);
        /// <summary>The text GUI.Label drew at this rect in the current or the last frame.</summary>
        public static string GetLabel(Rect position) => GUI.GetLabel(position);
    }

    internal static class Platform
    {
        internal static void ResetState()
        {
            Input.ResetState();
            Application.ResetState();
            Screen.ResetState();
            QualitySettings.ResetState();
            Cursor.ResetState();
            PlayerPrefs.ResetState();
            GUI.ResetState();
            Random.InitState(System.Environment.TickCount);
        }
    }
}
