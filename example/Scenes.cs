// The host's part standing in for Unity's scenes: registers the scene builders with their build
// indices, and the small helpers the builders share (objects, UI elements, placeholder data).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Scene names map to build indices. Program loads "Menu" by name, and that name runs
        /// BuildMenu.
        /// </summary>
        public static void Register()
        {
            Host.RegisterScene("Menu", 0, BuildMenu);
            Host.RegisterScene("Main", 1, BuildMain);
        }

        /// <summary>
        /// SetParent with false keeps the position local to the parent. A null parent leaves the
        /// object at the scene root. Deactivation comes last, after the position is set.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true)
        {
            var go = new GameObject(name);
            if (parent) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            if (!active) go.SetActive(false);
            return go;
        }

        static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component
        {
            return Obj(name, parent, position).AddComponent<T>();
        }

        /// <summary>
        /// The RectTransform is added before T, so every UI element sits on a rect-transformed
        /// object.
        /// </summary>
        static T UI<T>(string name, Transform parent, Vector3 position = default) where T : Component
        {
            var go = Obj(name, parent, position);
            go.AddComponent<RectTransform>();
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Makes an Image with a Button and a child Text that shows the object's name. The callback
        /// is optional, and callers may add more listeners to the returned button.
        /// </summary>
        static Button Btn(string name, Transform parent, Vector3 position, UnityAction onClick = null)
        {
            var image = UI<Image>(name, parent, position);
            var b = image.gameObject.AddComponent<Button>();
            UI<Text>("Text", b.transform).text = name;
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>
        /// The camera sits at z -10, so objects at z 0 are in front of it. A size of 10 gives a
        /// view 20 units tall when the camera is orthographic.
        /// </summary>
        static Camera Cam(string name, string tag = "Untagged")
        {
            var cam = Add<Camera>(name, null, new Vector3(0, 0, -10));
            cam.tag = tag;
            cam.orthographicSize = 10;
            return cam;
        }

        static void Circle(GameObject go, float radius, bool trigger = false)
        {
            var c = go.AddComponent<CircleCollider2D>();
            c.radius = radius;
            c.isTrigger = trigger;
        }

        /// <summary>
        /// Spaces the keys evenly from 0 to 1, so three colours land at 0, 0.5 and 1, and a single
        /// colour lands at 0. Alpha stays fully opaque.
        /// </summary>
        static Gradient Grad(params Color[] colors)
        {
            var g = new Gradient();
            var keys = new GradientColorKey[colors.Length];
            for (int i = 0; i < colors.Length; i++) keys[i] = new GradientColorKey(colors[i], colors.Length > 1 ? i / (colors.Length - 1f) : 0);
            g.SetKeys(keys, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
            return g;
        }

        /// <summary>
        /// The length is seconds times 44100 samples per channel. Above 48,696 seconds the int
        /// product overflows.
        /// </summary>
        static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 2, 44100, false);

        static int Layer(string name) => LayerMask.NameToLayer(name);
    }
}
