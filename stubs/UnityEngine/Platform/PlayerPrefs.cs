// Stand-in for the Unity engine: UnityEngine.PlayerPrefs. Kept in memory; when the host names a file
// (Host.SetPrefsFile) it is read from there and Save writes it back. File format, one pref a line:
// "int|float <TAB> key <TAB> value", with \\, \t, \n and \r escaped in keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;

        /// <summary>
        /// Writes only once Load has named a file; with none (also after ResetState) the prefs stay
        /// in memory, unlike Unity, where Save writes them to the platform's storage.
        /// </summary>
        public static void Save()
        {
            if (file == null) return;
            var sb = new StringBuilder();
            foreach (var p in prefs)
            {
                string kind = p.Value is float ? "float" : "int";
                string value = ((IFormattable)p.Value).ToString(p.Value is float ? "R" : null, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(p.Key)).Append('\t').Append(value).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString());
        }

        internal static void Load(string path)
        {
            prefs.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = parts[2];
                if (parts[0] == "int" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
                else if (parts[0] == "float" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f;
            }
        }

        /// <summary>
        /// Clears every pref and forgets the file; Unity's PlayerPrefs has no such call.
        /// </summary>
        internal static void ResetState() => Load(null);

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
