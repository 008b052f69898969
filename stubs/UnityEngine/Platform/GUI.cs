// Stand-in for the Unity engine: UnityEngine.GUI (immediate-mode labels: each rect keeps the text drawn there in the
// current frame, or else in the last frame; the host reads it with Host.GetLabel).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        static Dictionary<Rect, string> drawing = new Dictionary<Rect, string>(), shown = new Dictionary<Rect, string>();

        public static int depth { get; set; }

        public static void Label(Rect position, string text) => drawing[position] = text;

        internal static string GetLabel(Rect position)
            => drawing.TryGetValue(position, out string t) || shown.TryGetValue(position, out t) ? t : null;

        internal static void EndFrame()
        {
            (shown, drawing) = (drawing, shown);
            drawing.Clear();
        }

        internal static void ResetState()
        {
            drawing.Clear();
            shown.Clear();
            depth = 0;
        }
    }
}
