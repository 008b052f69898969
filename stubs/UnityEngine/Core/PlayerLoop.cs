// Stand-in for the Unity engine: the player loop. It keeps the registry of GameObjects and MonoBehaviours, sends the
// messages (found by reflection, any access level, cached per type), runs coroutines and Invokes, and destroys
// objects at the end of the frame. Host.Step drives one frame; see Host for the order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit, OnLevelWasLoaded;
        static readonly Dictionary<Type, Messages> s_Types = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static Messages For(Type t)
        {
            if (!s_Types.TryGetValue(t, out var m))
                s_Types[t] = m = new Messages
                {
                    Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                    Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0), OnGUI = Find(t, "OnGUI", 0),
                    OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
                    OnApplicationQuit = Find(t, "OnApplicationQuit", 0), OnLevelWasLoaded = Find(t, "OnLevelWasLoaded", 1),
                };
            return m;
        }

        /// <summary>The most derived instance method with this name and parameter count, declared below MonoBehaviour.</summary>
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(all).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount);
            return s_Methods[key] = found;
        }

        /// <summary>For SendMessage: the one-parameter method if it accepts value, else the parameterless one.</summary>
        internal static MethodInfo Find(Type type, string name, object value)
        {
            var m = Find(type, name, 1);
            var p = m?.GetParameters()[0].ParameterType;
            if (p != null && (value == null ? !p.IsValueType : p.IsInstanceOfType(value))) return m;
            return Find(type, name, 0);
        }
    }

    internal static class PlayerLoop
    {
        internal const double Epsilon = 1e-5;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static int frame;
        internal static bool inFrame;
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>(), s_Held = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_HeldSet = new HashSet<MonoBehaviour>();
        static readonly List<(Object obj, double due)> s_Destroy = new List<(Object, double)>();
        static int s_Hold;

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        /// <summary>An exception thrown by a script is logged (as Unity does) and kept for Host.Exceptions; the frame goes on.</summary>
        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>While held (scene builders, Instantiate), Awake and OnEnable wait for the matching Release.</summary>
        internal static void Hold() => s_Hold++;

        internal static void Release()
        {
            if (--s_Hold > 0) return;
            var held = s_Held.ToArray();
            s_Held.Clear();
            s_HeldSet.Clear();
            foreach (var mb in held) Refresh(mb);
        }

        /// <summary>Brings a behaviour's messages in line with its state: Awake once active, OnEnable/OnDisable as it
        /// becomes active and enabled or stops being so; coroutines stop when its object is inactive.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            var go = mb.m_GameObject;
            bool live = go.activeInHierarchy && !go.isPrefab;
            if (!go.activeInHierarchy) mb.StopAllCoroutines();
            if (mb.m_EnabledSent && !(live && mb.m_Enabled))
            {
                mb.m_EnabledSent = false;
                Call(mb, mb.m_Messages.OnDisable);
            }
            if (!live) return;
            if (s_Hold > 0)
            {
                if (s_HeldSet.Add(mb)) s_Held.Add(mb);
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_PendingStart.Add(mb);
                Call(mb, mb.m_Messages.Awake);
            }
            if (!mb.m_EnabledSent && mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
            {
                mb.m_EnabledSent = true;
                Call(mb, mb.m_Messages.OnEnable);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var mb in BehavioursIn(new[] { go })) Refresh(mb);
        }

        static List<GameObject> Hierarchy(IEnumerable<GameObject> roots)
        {
            var list = new List<GameObject>();
            void Visit(Transform t) { list.Add(t.m_GameObject); foreach (var c in t.m_Children) Visit(c); }
            foreach (var r in roots) Visit(r.m_Transform);
            return list;
        }

        internal static List<MonoBehaviour> BehavioursIn(IEnumerable<GameObject> roots)
            => Hierarchy(roots).SelectMany(g => g.m_Components).OfType<MonoBehaviour>().ToList();

        internal static void StartPhase()
        {
            for (int pass = 0; pass < 10 && s_PendingStart.Count > 0; pass++)
            {
                var pending = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                bool any = false;
                foreach (var mb in pending)
                {
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.isActiveAndEnabled || mb.m_GameObject.isPrefab) { s_PendingStart.Add(mb); continue; }
                    mb.m_Started = any = true;
                    if (Call(mb, mb.m_Messages.Start) is IEnumerator routine) mb.StartCoroutine(routine);
                }
                if (!any) break;
            }
        }

        internal static void Phase(Func<Messages, MethodInfo> message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                var m = message(mb.m_Messages);
                if (m != null && mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled && !mb.m_GameObject.isPrefab) Call(mb, m);
            }
        }

        /// <summary>Sends a message to every awake behaviour of the loaded scenes, enabled or not (OnApplicationQuit, OnLevelWasLoaded).</summary>
        internal static void Broadcast(Func<Messages, MethodInfo> message, object[] args = null)
        {
            foreach (var mb in behaviours.ToArray())
            {
                var m = message(mb.m_Messages);
                if (m != null && mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy && !mb.m_GameObject.isPrefab) Call(mb, m, args);
            }
        }

        /// <summary>Resumes the coroutines whose wait is over and calls the Invokes that are due (scaled time).</summary>
        internal static void TimedPhase()
        {
            foreach (var mb in behaviours.ToArray())
            {
                foreach (var c in mb.m_Coroutines.ToArray())
                    if (!c.m_Done && c.m_Frame != frame && Ready(c)) Advance(c);
                if (mb.m_Invokes.Count == 0) continue;
                foreach (var inv in mb.m_Invokes.OrderBy(i => i.due).ToArray())
                    if (inv.due <= Time.s_Time + Epsilon && !mb.m_Destroyed && mb.m_Invokes.Remove(inv)) Call(mb, inv.method);
            }
        }

        static bool Ready(Coroutine c) => c.m_Wait switch
        {
            WaitForSeconds _ => Time.s_Time + Epsilon >= c.m_Until,
            CustomYieldInstruction y => !y.keepWaiting,
            Coroutine o => o.m_Done,
            AsyncOperation op => op.isDone,
            _ => true,
        };

        /// <summary>Runs a coroutine until it waits (a yielded IEnumerator runs nested at once) or ends; coroutines
        /// waiting for it (yield return StartCoroutine(...)) go on at once when it ends.</summary>
        internal static void Advance(Coroutine c)
        {
            c.m_Frame = frame;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    c.Stop();
                    foreach (var w in c.m_Waiters ?? new List<Coroutine>())
                        if (!w.m_Done && w.m_Wait == c) Advance(w);
                    return;
                }
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.Stop(); return; }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                switch (c.m_Wait = top.Current)
                {
                    case CustomYieldInstruction y: if (y.keepWaiting) return; break;
                    case IEnumerator nested: c.m_Stack.Push(nested); break;
                    case Coroutine o: if (!o.m_Done) { (o.m_Waiters ??= new List<Coroutine>()).Add(c); return; } break;
                    case AsyncOperation op: if (!op.isDone) return; break;
                    case WaitForSeconds w: c.m_Until = Time.s_Time + w.m_Seconds; return;
                    default: return;
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            var go = obj as GameObject ?? (obj as Component)?.m_GameObject;
            if (go != null && go.isPrefab) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            else s_Destroy.Add((obj, Time.s_Time + t));
        }

        internal static void DestroyPhase()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                double now = Time.s_Time + Epsilon;
                var due = s_Destroy.Where(d => d.due <= now).ToList();
                if (due.Count == 0) break;
                s_Destroy.RemoveAll(d => d.due <= now);
                foreach (var d in due) DestroyNow(d.obj);
            }
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go) DestroyObjects(new[] { go });
            else if (o is Transform)
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_EnabledSent) { mb.m_EnabledSent = false; Call(mb, mb.m_Messages.OnDisable); }
                    if (mb.m_Awoken) Call(mb, mb.m_Messages.OnDestroy);
                }
                Kill(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        /// <summary>Destroys these objects and their children: OnDisable to all, then OnDestroy to those that woke.</summary>
        static void DestroyObjects(IList<GameObject> roots)
        {
            var gos = Hierarchy(roots);
            var mbs = gos.SelectMany(g => g.m_Components).OfType<MonoBehaviour>().ToList();
            foreach (var mb in mbs)
                if (mb.m_EnabledSent && !mb.m_Destroyed) { mb.m_EnabledSent = false; Call(mb, mb.m_Messages.OnDisable); }
            foreach (var mb in mbs)
                if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, mb.m_Messages.OnDestroy);
            foreach (var r in roots)
            {
                r.m_Transform.m_Parent?.m_Children.Remove(r.m_Transform);
                r.m_Transform.m_Parent = null;
            }
            foreach (var g in gos)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) Kill(c);
            }
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.m_Invokes.Clear();
            }
        }

        /// <summary>Destroys every scene object not kept by DontDestroyOnLoad (prefabs stay).</summary>
        internal static void UnloadScene()
        {
            DestroyObjects(objects.Where(g => !g.m_Destroyed && g.m_Transform.m_Parent == null && !g.m_DontDestroy && !g.m_Prefab).ToList());
            Compact();
        }

        /// <summary>Makes go (detached to the root) an asset: no messages, not found, not unloaded.</summary>
        internal static void MakePrefab(GameObject go)
        {
            go.m_Transform.SetParent(null, true);
            go.m_Prefab = true;
            foreach (var mb in BehavioursIn(new[] { go }))
            {
                mb.m_EnabledSent = false;
                mb.StopAllCoroutines();
                mb.m_Invokes.Clear();
            }
        }

        internal static void ResetState()
        {
            foreach (var g in objects)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) c.m_Destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            exceptions.Clear();
            inFrame = false;
            s_PendingStart.Clear();
            s_Held.Clear();
            s_HeldSet.Clear();
            s_Destroy.Clear();
            s_Hold = 0;
            frame = 0;
        }
    }
}
