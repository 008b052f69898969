// Stand-in for the Unity engine: Host, the one static class that the example, the tests and tries call in place of
// the Unity player. This is its core part (objects, frames, scenes, quitting). The platform part
// (Platform/Host.Platform.cs) sets keys, mouse, axes, platform, internet reachability, the Random seed and the prefs
// file, and reads GUI labels; the particle part (Components/HostParticles.cs) queues
// particle collisions.
//
//   Host.Reset();                                    fresh world (every test starts with it)
//   Host.RegisterScene("Menu", 0, BuildMenu);        builders create a scene with new GameObject / AddComponent
//   Host.RegisterScene("Main", 1, BuildMain);
//   SceneManager.LoadScene("Menu");                  loaded at the start of the next frame (Host.LoadScene: now)
//   int frames = Host.Run(3600);                     frames until Application.Quit or the cap
//
// Core members:
//   Reset()                 drops every object (they become Unity-null, no messages), scene builders, pending loads,
//                           exceptions; time back to 0 and timeScale 1; input, screen, prefs, ... (Platform) and
//                           physics reset; HasQuit false.
//   RegisterScene(name, buildIndex, builder)
//                           A load (SceneManager.LoadScene / LoadSceneAsync / Host.LoadScene) destroys every object
//                           not kept by DontDestroyOnLoad (OnDisable, OnDestroy), runs the builder with Awake/OnEnable
//                           held until it returns (so it can set inspector fields first), sends them to the active
//                           objects, then OnLevelWasLoaded(buildIndex).
//   LoadScene(name)         loads a registered scene now (outside a frame).
//   ActiveScene             name of the last loaded scene (null before any).
//   MakePrefab(go)          marks a built root object as an asset (returns it): no messages, not found by Find /
//                           FindObjectsOfType, not unloaded by scene loads; Instantiate clones it into the scene.
//                           Make prefabs inside a builder (or keep them inactive until MakePrefab) so no Awake runs.
//   Step(dt = 1/60)         one frame: pending scene load -> Time (deltaTime = dt * timeScale, unscaledDeltaTime = dt)
//                           -> Start for new enabled behaviours -> Physics2D.Step -> Update -> coroutines and Invokes
//                           -> LateUpdate -> OnGUI -> objects destroyed (Destroy) -> Input.EndFrame.
//   Run(maxFrames, dt)      Steps until HasQuit or maxFrames; returns the frames run.
//   HasQuit                 Application.Quit was called and the frame ended (OnApplicationQuit sent, PlayerPrefs saved).
//   Exceptions              exceptions thrown by scripts (messages, coroutines, Invoke, builders): logged as Unity
//                           does, the frame goes on; tests can check the list.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        public static bool HasQuit { get; private set; }
        public static IReadOnlyList<Exception> Exceptions => PlayerLoop.exceptions;
        public static string ActiveScene => SceneManager.s_ActiveName;

        public static void Reset()
        {
            PlayerLoop.ResetState();
            SceneManager.ResetState();
            Time.ResetState();
            Platform.ResetState();
            Physics2D.ResetState();
            HasQuit = quitRequested = false;
        }

        public static void RegisterScene(string name, int buildIndex, Action builder) => SceneManager.s_Builders[name] = (buildIndex, builder);

        public static void LoadScene(string name)
        {
            if (!SceneManager.s_Builders.ContainsKey(name)) throw new ArgumentException("No scene registered as " + name);
            SceneManager.Load(name);
        }

        public static GameObject MakePrefab(GameObject go)
        {
            PlayerLoop.MakePrefab(go);
            return go;
        }

        public static void Step(float dt = 1f / 60)
        {
            PlayerLoop.inFrame = true;
            PlayerLoop.frame++;
            SceneManager.BeginFrame();
            Time.Advance(dt);
            PlayerLoop.StartPhase();
            Physics2D.Step(Time.deltaTime);
            PlayerLoop.Phase(m => m.Update);
            PlayerLoop.TimedPhase();
            PlayerLoop.Phase(m => m.LateUpdate);
            PlayerLoop.Phase(m => m.OnGUI);
            PlayerLoop.DestroyPhase();
            Input.EndFrame();
            PlayerLoop.inFrame = false;
            if (quitRequested) Quit();
        }

        public static int Run(int maxFrames, float dt = 1f / 60)
        {
            int n = 0;
            for (; n < maxFrames && !HasQuit; n++) Step(dt);
            return n;
        }

        static bool quitRequested;

        /// <summary>Application.Quit: at the end of the frame (at once outside a frame), OnApplicationQuit to the
        /// behaviours of active objects, PlayerPrefs saved, HasQuit.</summary>
        internal static void RequestQuit()
        {
            quitRequested = true;
            if (!PlayerLoop.inFrame) Quit();
        }

        static void Quit()
        {
            quitRequested = false;
            if (HasQuit) return;
            PlayerLoop.Broadcast(m => m.OnApplicationQuit);
            PlayerPrefs.Save();
            HasQuit = true;
        }
    }
}
