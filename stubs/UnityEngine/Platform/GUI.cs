// Stand-in for the Unity engine: UnityEngine.GUI (immediate-mode labels: each rect keeps the text drawn there in the
// current frame and in the last frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        static Dictionary<Rect, string> drawing = new Dictionary<Rect, string>(), shown = new Dictionary<Rect, string>();

        public static int depth { get; set; }

        public static void Label(Rect position, string text) => drawing[position] = text;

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
