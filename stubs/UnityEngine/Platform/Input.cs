// Stand-in for the Unity engine: UnityEngine.Input (keys by KeyCode and by the digit names "0" to "9", mouse buttons and
// position, axes). The host sets the state through Host.SetKey/SetMouseButton/SetMousePosition/SetAxis; "down" lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly string[] frameAxes = { "Mouse ScrollWheel", "Mouse X", "Mouse Y" };

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis that was never set gives 0 in this stub, whereas Unity throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            else if (!pressed) held.Remove(key);
        }

        internal static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            down.Clear();
            foreach (string a in frameAxes) axes.Remove(a);
            GUI.EndFrame();
        }

        internal static void ResetState()
        {
            held.Clear(); down.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        /// <summary>
        /// Only the digit names are known in this stub; Unity also accepts names such as "a" or
        /// "space".
        /// </summary>
        static KeyCode KeyFromName(string name)
        {
            if (name != null && name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
