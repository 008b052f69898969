// Stand-in for the Unity engine: LayerMask, with the layer names read from the game's project settings
// (ProjectSettings/TagManager.txt beside the running program: lines "index name", '#' starts a comment).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        static string[] names;

        static string[] Names
        {
            get
            {
                if (names != null) return names;
                var table = new string[32];
                foreach (var line in SettingsLines("TagManager.txt"))
                {
                    int space = line.IndexOf(' ');
                    if (space > 0 && int.TryParse(line.Substring(0, space), out int index) && index >= 0 && index < 32)
                        table[index] = line.Substring(space + 1).Trim();
                }
                return names = table;
            }
        }

        // The lines of one of the game's project settings files beside the running program, less blanks and comments.
        internal static IEnumerable<string> SettingsLines(string file) =>
            File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file)).Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#');

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? Names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
