// Stand-in for the Unity engine: UnityEngine.Application, RuntimePlatform and NetworkReachability
// (platform, reachability and data folder set by the host; Quit ends the run through the host).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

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

        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);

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
