// Test base: every test starts from a fresh world (engine objects, time, input, prefs in a file of its own, the
// Steam client and gamepad stand-ins, the game's static fields) with the example's scene builders registered.
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using XInputDotNetPure;
using Object = UnityEngine.Object;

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

        /// <summary>The Main scene's prefabs, in wave order, with the shots and throws they carry.</summary>
        protected static List<GameObject> Prefabs()
        {
            var all = Common.waveManager.waves.Concat(Common.waveManager.bonusWaves).SelectMany(w => w.subWaves).Select(s => s.spawner.prefab).Distinct().ToList();
            for (int i = 0; i < all.Count; i++)
                foreach (var next in new[] { all[i].GetComponent<Shooter>()?.shotPrefab, all[i].GetComponent<BasicPrefabSpawner>()?.prefab, all[i].GetComponent<MegaPlasmaBolt>()?.smallPlasmaBoltPrefab })
                    if (next != null && !all.Contains(next)) all.Add(next);
            return all;
        }

        /// <summary>An active clone, at (x, y) turned by angle, of the first of the Main scene's prefabs that is a T.</summary>
        protected static T Make<T>(float x, float y = 0, float angle = 0) where T : Component
        {
            var go = Object.Instantiate(Prefabs().First(p => p.GetComponent<T>()?.GetType() == typeof(T)), new Vector3(x, y), Quaternion.Euler(0, 0, angle));
            go.SetActive(true);
            return go.GetComponent<T>();
        }

        /// <summary>The first child of c that holds a T.</summary>
        protected static T In<T>(Component c) where T : Component => c.transform.Cast<Transform>().Select(t => t.GetComponent<T>()).First(x => x != null);

        /// <summary>Holds a key for one frame.</summary>
        protected static void Press(KeyCode key)
        {
            Host.SetKey(key, true);
            Host.Step();
            Host.SetKey(key, false);
        }
    }
}
