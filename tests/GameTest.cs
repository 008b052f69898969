// Test base: every test starts from a fresh world (engine objects, time, input, prefs in a file of its own, the
// Steam client and gamepad stand-ins, the game's static fields) with the example's scene builders registered.
using System;
using System.IO;
using Xunit;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using XInputDotNetPure;

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected const uint AppId = 100;
        protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

        protected GameTest()
        {
            Host.Reset();
            SteamStandIn.Reset();
            GamePad.Reset();
            ResetGameStatics();
            Host.SetPrefsFile(prefsFile);
            Host.SetSeed(1);
            Example.Scenes.Register();
        }

        public void Dispose() => File.Delete(prefsFile);

        /// <summary>The game's static fields back to their initial values, as in a new process.</summary>
        static void ResetGameStatics()
        {
            foreach (var type in typeof(Common).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                type.TypeInitializer?.Invoke(null, null);
            }
        }

        /// <summary>Starts the Steam client stand-in with the game owned (the test's own call, behind the check).</summary>
        protected static void StartSteam() => SteamStandIn.Start(AppId);

        protected static void Load(string scene, int frames = 2)
        {
            Host.LoadScene(scene);
            Host.Run(frames);
        }

        /// <summary>Runs frames for the given game time at 60 frames a second.</summary>
        protected static void RunFor(float seconds) => Host.Run((int)Math.Ceiling(seconds * 60));

        protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

        protected static void NoExceptions() => Assert.Empty(Host.Exceptions);

        /// <summary>Holds a key for one frame.</summary>
        protected static void Press(KeyCode key)
        {
            Host.SetKey(key, true);
            Host.Step();
            Host.SetKey(key, false);
        }
    }
}
