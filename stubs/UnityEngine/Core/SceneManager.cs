// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager. Scenes are builders that the host
// registers (Host.RegisterScene). A load unloads every object not kept by DontDestroyOnLoad, then runs the builder
// with Awake/OnEnable held until it returns, then sends OnLevelWasLoaded(buildIndex).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        internal static readonly Dictionary<string, (int index, Action build)> s_Builders = new Dictionary<string, (int, Action)>();
        internal static readonly List<AsyncOperation> s_Loading = new List<AsyncOperation>();
        internal static string s_Pending, s_ActiveName;

        /// <summary>Loads the scene at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Exists(sceneName)) s_Pending = sceneName;
        }

        /// <summary>Loads over the next frames: progress 0.3, 0.6, 0.9, then (once allowSceneActivation) the load and isDone.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Exists(sceneName)) return null;
            var op = new AsyncOperation { m_Scene = sceneName };
            s_Loading.Add(op);
            return op;
        }

        static bool Exists(string sceneName)
        {
            if (sceneName != null && s_Builders.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        internal static void BeginFrame()
        {
            if (s_Pending != null)
            {
                var n = s_Pending;
                s_Pending = null;
                Load(n);
            }
            else if (s_Loading.Count > 0)
            {
                var op = s_Loading[0];
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    s_Loading.RemoveAt(0);
                    Load(op.m_Scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        internal static void Load(string sceneName)
        {
            var (index, build) = s_Builders[sceneName];
            PlayerLoop.UnloadScene();
            s_ActiveName = sceneName;
            PlayerLoop.Hold();
            try { build(); }
            catch (Exception e) { PlayerLoop.Report(e); }
            finally { PlayerLoop.Release(); }
            PlayerLoop.Broadcast(m => m.OnLevelWasLoaded, new object[] { index });
        }

        internal static void ResetState()
        {
            s_Builders.Clear();
            s_Loading.Clear();
            s_Pending = s_ActiveName = null;
        }
    }
}
