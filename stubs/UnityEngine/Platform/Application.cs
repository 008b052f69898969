// Stand-in for the Unity engine: UnityEngine.Application, RuntimePlatform and NetworkReachability
// (platform and reachability set by the host; the data folder is Game_Data beside the program; Quit ends the run
// through the host).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public class Application
    {
        public static RuntimePlatform platform { get; internal set; }
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        public static NetworkReachability internetReachability { get; internal set; }
        public static string dataPath { get; internal set; }
        public static int targetFrameRate { get; set; }

        static Application() { ResetState(); }

        internal static void ResetState()
        {
            platform = RuntimePlatform.WindowsPlayer;
            internetReachability = NetworkReachability.NotReachable;
            dataPath = Path.Combine(AppContext.BaseDirectory, "Game_Data");
            targetFrameRate = -1;
        }

        public static void Quit() => Host.RequestQuit();

        /// <summary>
        /// This stub writes an empty file and ignores superSize, whereas Unity saves a PNG of the
        /// screen, scaled up by superSize.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
                if (!Directory.Exists(dir)) throw new DirectoryNotFoundException(dir);
                File.WriteAllBytes(filename, Array.Empty<byte>());
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to store screen shot (" + filename + "): " + e.Message);
            }
        }
    }
}
