// Stand-in for the Unity engine: UnityEngine.Screen, Resolution, QualitySettings and Cursor
// (window size and modes kept as set by the game or by the host's Host.SetScreen).
using System.Collections.Generic;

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
        static int displayWidth, displayHeight;

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => new Resolution { width = displayWidth, height = displayHeight };

        public static Resolution[] resolutions
        {
            get
            {
                var list = new List<Resolution>();
                for (int i = 0; i < modes.Length; i += 2)
                    if (modes[i] <= displayWidth && modes[i + 1] <= displayHeight) list.Add(new Resolution { width = modes[i], height = modes[i + 1] });
                if (!list.Exists(r => r.width == displayWidth && r.height == displayHeight)) list.Add(currentResolution);
                list.Sort((a, b) => a.width != b.width ? a.width.CompareTo(b.width) : a.height.CompareTo(b.height));
                return list.ToArray();
            }
        }

        static Screen() { ResetState(); }

        internal static void ResetState()
        {
            SetDisplay(1920, 1080);
            fullScreen = true;
        }

        internal static void SetDisplay(int w, int h)
        {
            displayWidth = width = w;
            displayHeight = height = h;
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
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level;

        static QualitySettings() { ResetState(); }
        internal static void ResetState() => level = 5;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    public sealed class Cursor
    {
        public static bool visible { get; set; } = true;
        internal static void ResetState() => visible = true;
    }
}
