// Stand-in for the Unity engine's rendering side: Camera (orthographic screen <-> world), Screen,
// Renderer, SpriteRenderer, Material, Sprite, Texture2D, Canvas and immediate-mode GUI. Nothing is drawn;
// each keeps the state the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class SleepTimeout { public const int NeverSleep = -1; internal const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// Settable here, whereas in Unity Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        internal static void Reset() { width = 1080; height = 1920; }
    }

    public struct Ray
    {
        internal Vector3 origin;
        internal Ray(Vector3 origin) { this.origin = origin; }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        float? fixedAspect;
        // The screen's width over height unless a script sets it.
        public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        /// <summary>
        /// The ray holds only a world point, the camera's z plus 0.3, with no direction, so it
        /// serves only this stub's Physics.Raycast.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f))); }
    }

    public class Texture : Object
    {
        internal int width, height;
    }

    public sealed class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        // Uploads to the GPU in the engine; nothing to upload in this stand-in.
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        internal Rect rect;
        /// <summary>
        /// Every sprite gets a fixed 100 by 100 rectangle, not the size of its texture area as in
        /// Unity.
        /// </summary>
        internal Sprite(string name) { this.name = name; rect = new Rect(0, 0, 100, 100); }
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        // HOST: what this frame's OnGUI drew (position, tint); cleared before each frame's OnGUI.
        public static readonly List<(Rect position, Color color)> Drawn = new List<(Rect, Color)>();
        public static void DrawTexture(Rect position, Texture image) { Drawn.Add((position, color)); }
    }
}
