// Stand-in for the Unity engine: UnityEngine.Screen, Resolution, QualitySettings and Cursor (a 1920 x 1080
// display; window size, modes and quality level kept as the game sets them).

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Screen
    {
        static readonly int[] modes = { 800, 600, 1024, 768, 1280, 720, 1280, 800, 1366, 768, 1600, 900, 1680, 1050, 1920, 1080 };

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        /// <summary>The display's modes, smallest first.</summary>
        public static Resolution[] resolutions
        {
            get
            {
                // A fixed list of eight modes, unlike Unity, where the list comes from the
                // display.
                var list = new Resolution[modes.Length / 2];
                for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = modes[2 * i], height = modes[2 * i + 1] };
                return list;
            }
        }

        static Screen() { ResetState(); }

        internal static void ResetState()
        {
            (width, height) = (1920, 1080);
            fullScreen = true;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public sealed class QualitySettings : Object
    {
        const int levels = 6;
        static int level;

        static QualitySettings() { ResetState(); }
        internal static void ResetState() => level = levels - 1;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, levels - 1);
    }

    public sealed class Cursor
    {
        public static bool visible { get; set; } = true;
        internal static void ResetState() => visible = true;
    }
}
