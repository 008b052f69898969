// Stand-in for the Unity engine: the platform part of the host's driver class (see the core part of Host for the frame
// loop). Here the host sets what a player's machine would provide: keys, mouse, axes, screen, platform, network,
// the Random seed, the PlayerPrefs file and the data folder, and reads back GUI labels.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Presses or releases a key; GetKeyDown/GetKeyUp report the change during the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) => Input.SetKey(key, pressed);
        /// <summary>Presses or releases mouse button 0 (left), 1 (right) or 2 (middle).</summary>
        public static void SetMouseButton(int button, bool pressed) => Input.SetKey(KeyCode.Mouse0 + button, pressed);
        /// <summary>Mouse position in screen pixels (origin bottom left).</summary>
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        /// <summary>Sets an axis; the per-frame mouse axes ("Mouse ScrollWheel", "Mouse X", "Mouse Y") go back to 0 after a frame.</summary>
        public static void SetAxis(string axisName, float value) => Input.SetAxis(axisName, value);
        /// <summary>Sets the display and window size in pixels.</summary>
        public static void SetScreen(int width, int height) => Screen.SetDisplay(width, height);
        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
        public static void SetInternetReachability(NetworkReachability reachability) => Application.internetReachability = reachability;
        public static void SetSeed(int seed) => Random.InitState(seed);
        /// <summary>Loads PlayerPrefs from this file (empty when missing); PlayerPrefs.Save and quitting write it.</summary>
        public static void SetPrefsFile(string path) => PlayerPrefs.Load(path);
        public static void SetDataPath(string path) => Application.dataPath = path;
        /// <summary>The text of the last GUI.Label drawn at this rect (this frame or the last one), or null.</summary>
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
