// Stand-in for Steamworks.NET (Steam's C# API): Callback<T> / CallResult<T> and their dispatch on SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    internal interface ICallbackBase
    {
        Type ParamType { get; }
        bool Dispatch(object param);
    }

    internal interface ICallResultBase
    {
        Type ParamType { get; }
        void Dispatch(object param, bool ioFailure);
    }

    /// <summary>Listens to every Steam event of type T (e.g. UserStatsReceived_t) from creation on.</summary>
    public sealed class Callback<T> : ICallbackBase where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private DispatchDelegate func;

        /// <summary>
        /// This stub has no Unregister or Dispose. A Callback listens for good, or until the
        /// MonoBehaviour behind its delegate is destroyed, whereas Steamworks.NET lets one be
        /// unregistered at any time.
        /// </summary>
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        public Callback(DispatchDelegate func)
        {
            this.func = func;
            CallbackDispatcher.Register(this);
        }

        Type ICallbackBase.ParamType => typeof(T);

        bool ICallbackBase.Dispatch(object param)
        {
            if (CallbackDispatcher.OwnerGone(func)) return false;
            func?.Invoke((T)param);
            return true;
        }
    }

    /// <summary>Receives the one result of the API call it was Set to.</summary>
    public sealed class CallResult<T> : ICallResultBase where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate func;
        private SteamAPICall_t handle = SteamAPICall_t.Invalid;

        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

        public CallResult(APIDispatchDelegate func = null) { this.func = func; }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            if (handle != SteamAPICall_t.Invalid) CallbackDispatcher.Unregister(handle, this);
            handle = hAPICall;
            if (hAPICall != SteamAPICall_t.Invalid) CallbackDispatcher.Register(hAPICall, this);
        }

        Type ICallResultBase.ParamType => typeof(T);

        void ICallResultBase.Dispatch(object param, bool ioFailure)
        {
            handle = SteamAPICall_t.Invalid;
            if (!CallbackDispatcher.OwnerGone(func)) func?.Invoke((T)param, ioFailure);
        }
    }

    /// <summary>Queues Steam events and call results; RunCallbacks delivers those queued before it started.</summary>
    internal static class CallbackDispatcher
    {
        private struct Pending
        {
            public SteamAPICall_t call;
            public object param;
            public bool ioFailure;
        }

        private static readonly List<ICallbackBase> callbacks = new List<ICallbackBase>();
        private static readonly Dictionary<SteamAPICall_t, ICallResultBase> callResults = new Dictionary<SteamAPICall_t, ICallResultBase>();
        private static readonly List<Pending> queue = new List<Pending>();
        private static ulong lastCall;

        internal static void Reset()
        {
            callbacks.Clear();
            callResults.Clear();
            queue.Clear();
        }

        internal static void ClearQueue() => queue.Clear();

        internal static void Register(ICallbackBase cb) => callbacks.Add(cb);
        internal static void Register(SteamAPICall_t call, ICallResultBase cr) => callResults[call] = cr;

        internal static void Unregister(SteamAPICall_t call, ICallResultBase cr)
        {
            if (callResults.TryGetValue(call, out var o) && o == cr) callResults.Remove(call);
        }

        /// <summary>A handler whose MonoBehaviour was destroyed counts as collected (as Steamworks.NET drops collected callbacks).</summary>
        internal static bool OwnerGone(Delegate d) => d != null && d.Target is UnityEngine.Object o && o == null;

        internal static void Post<T>(T param) where T : struct
            => queue.Add(new Pending { call = SteamAPICall_t.Invalid, param = param });

        internal static SteamAPICall_t PostCallResult<T>(T param, bool ioFailure = false) where T : struct
        {
            var call = new SteamAPICall_t(++lastCall);
            queue.Add(new Pending { call = call, param = param, ioFailure = ioFailure });
            return call;
        }

        internal static void RunFrame()
        {
            var batch = queue.ToArray();
            queue.Clear();
            foreach (var p in batch)
            {
                if (p.call == SteamAPICall_t.Invalid)
                {
                    SteamStandIn.OnDelivering(p.param);
                    foreach (var cb in callbacks.ToArray())
                        if (cb.ParamType == p.param.GetType() && !cb.Dispatch(p.param)) callbacks.Remove(cb);
                }
                else if (callResults.TryGetValue(p.call, out var cr) && cr.ParamType == p.param.GetType())
                {
                    callResults.Remove(p.call);
                    cr.Dispatch(p.param, p.ioFailure);
                }
            }
        }
    }
}
