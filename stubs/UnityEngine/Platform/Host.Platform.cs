// Stand-in for the Unity engine: the platform part of the host's driver class (see the core part of Host for the frame
// loop). Here the host sets what a player's machine would provide: keys, mouse, platform, network, the Random seed
// and the PlayerPrefs file.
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
        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
        public static void SetInternetReachability(NetworkReachability reachability) => Application.internetReachability = reachability;
        public static void SetSeed(int seed) => Random.InitState(seed);
        /// <summary>Loads PlayerPrefs from this file (empty when missing); PlayerPrefs.Save and quitting write it.</summary>
        public static void SetPrefsFile(string path) => PlayerPrefs.Load(path);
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
