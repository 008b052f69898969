// Stand-in for the Unity engine: UnityEngine.Input (keys by KeyCode and by Unity's key names, mouse buttons and position,
// axes). The host sets the state through Host.SetKey/SetMouseButton/SetMousePosition/SetAxis; "down" lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly string[] frameAxes = { "Mouse ScrollWheel", "Mouse X", "Mouse Y" };
        static Dictionary<string, KeyCode> names;

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKey(KeyCode key) => Has(held, key);
        public static bool GetKeyDown(KeyCode key) => Has(down, key);
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        static bool Has(HashSet<KeyCode> set, KeyCode key)
        {
            if (set.Contains(key)) return true;
            if (key < KeyCode.JoystickButton0 || key > KeyCode.JoystickButton19) return false;
            for (int j = 0; j < 8; j++)
                if (set.Contains(KeyCode.Joystick1Button0 + j * 20 + (key - KeyCode.JoystickButton0))) return true;
            return false;
        }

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

        static KeyCode KeyFromName(string name)
        {
            if (names == null)
            {
                var map = new Dictionary<string, KeyCode>();
                foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
                {
                    string n = KeyName(k);
                    if (n != null) map[n] = k;
                }
                names = map;
            }
            if (name != null && names.TryGetValue(name, out KeyCode key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static readonly Dictionary<KeyCode, string> special = new Dictionary<KeyCode, string>
        {
            [KeyCode.Space] = "space", [KeyCode.Backspace] = "backspace", [KeyCode.Delete] = "delete", [KeyCode.Tab] = "tab",
            [KeyCode.Clear] = "clear", [KeyCode.Return] = "return", [KeyCode.Pause] = "pause", [KeyCode.Escape] = "escape",
            [KeyCode.KeypadPeriod] = "[.]", [KeyCode.KeypadDivide] = "[/]", [KeyCode.KeypadMultiply] = "[*]",
            [KeyCode.KeypadMinus] = "[-]", [KeyCode.KeypadPlus] = "[+]", [KeyCode.KeypadEnter] = "enter",
            [KeyCode.KeypadEquals] = "[equals]", [KeyCode.UpArrow] = "up", [KeyCode.DownArrow] = "down",
            [KeyCode.RightArrow] = "right", [KeyCode.LeftArrow] = "left", [KeyCode.Insert] = "insert", [KeyCode.Home] = "home",
            [KeyCode.End] = "end", [KeyCode.PageUp] = "page up", [KeyCode.PageDown] = "page down", [KeyCode.Numlock] = "numlock",
            [KeyCode.CapsLock] = "caps lock", [KeyCode.ScrollLock] = "scroll lock", [KeyCode.RightShift] = "right shift",
            [KeyCode.LeftShift] = "left shift", [KeyCode.RightControl] = "right ctrl", [KeyCode.LeftControl] = "left ctrl",
            [KeyCode.RightAlt] = "right alt", [KeyCode.LeftAlt] = "left alt", [KeyCode.RightCommand] = "right cmd",
            [KeyCode.LeftCommand] = "left cmd", [KeyCode.LeftWindows] = "left windows", [KeyCode.RightWindows] = "right windows",
            [KeyCode.AltGr] = "alt gr", [KeyCode.Help] = "help", [KeyCode.Print] = "print screen", [KeyCode.SysReq] = "sys req",
            [KeyCode.Break] = "break", [KeyCode.Menu] = "menu",
        };

        static string KeyName(KeyCode key)
        {
            int v = (int)key;
            if (v >= 33 && v <= 126) return ((char)v).ToString();
            if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9) return "[" + (key - KeyCode.Keypad0) + "]";
            if (key >= KeyCode.F1 && key <= KeyCode.F15) return "f" + (key - KeyCode.F1 + 1);
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) return "mouse " + (key - KeyCode.Mouse0);
            if (key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19) return "joystick button " + (key - KeyCode.JoystickButton0);
            if (key >= KeyCode.Joystick1Button0 && key <= KeyCode.Joystick8Button19)
                return "joystick " + ((key - KeyCode.Joystick1Button0) / 20 + 1) + " button " + ((key - KeyCode.Joystick1Button0) % 20);
            return special.TryGetValue(key, out string n) ? n : null;
        }
    }
}
