// The host's command runner: what the player's finger and the device do, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    public static class Host
    {
        static TextWriter Out => Console.Out;

        /// <summary>Registers the scenes and prefabs, loads the first scene and runs its first frame.</summary>
        public static void Start(string scene = "Title")
        {
            Scenes.Register();
            SceneManager.LoadScene(scene);
            FrameLoop.Step();
        }

        /// <summary>Runs one command line.</summary>
        public static void Run(string line)
        {
            string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return;
            float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
            try
            {
                switch (a[0])
                {
                    case "tap" when a.Length == 2: Tap(a[1]); break;
                    case "send" when a.Length >= 3: Send(a[1], a[2], a.Length > 3 ? string.Join(" ", a, 3, a.Length - 3) : null); break;
                    case "drag" when a.Length == 5: Drag(F(1), F(2), F(3), F(4)); break;
                    case "drag" when a.Length == 6: Drag(F(2), F(3), F(4), F(5), a[1]); break;
                    case "back": Input.PressKey(KeyCode.Escape); FrameLoop.Step(); break;
                    case "wait" when a.Length == 2: FrameLoop.Run(F(1)); break;
                    case "show": Out.Write(Show()); break;
                    default: Out.WriteLine("Unknown command: " + line.Trim()); break;
                }
            }
            catch (FormatException) { Out.WriteLine("Bad number in: " + line.Trim()); }
        }

        static GameObject Find(string name)
        {
            GameObject g = GameObject.Find(name);
            if (g == null) Out.WriteLine("No active object: " + name);
            return g;
        }

        // A touch or a button binding is delivered inside the next frame, after its Start calls (as the EventSystem does).
        public static void Tap(string name) => FrameLoop.Step(() => Touch(name));

        static void Touch(string name)
        {
            GameObject g = Find(name);
            if (g == null) return;
            var e = new PointerEventData { position = Input.mousePosition };
            if (g.GetComponents<IPointerDownHandler>().Length + g.GetComponents<IPointerUpHandler>().Length
                + g.GetComponents<IPointerClickHandler>().Length == 0) Out.WriteLine("Nothing to tap on: " + name);
            Each<IPointerDownHandler>(g, h => h.OnPointerDown(e));
            Each<IPointerUpHandler>(g, h => h.OnPointerUp(e));
            Each<IPointerClickHandler>(g, h => h.OnPointerClick(e));
        }

        public static void Send(string name, string method, string arg = null) => FrameLoop.Step(() => Bind(name, method, arg));

        static void Bind(string name, string method, string arg)
        {
            GameObject g = Find(name);
            if (g == null) return;
            bool found = false;
            foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>())
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name != method || p.Length != (arg == null ? 0 : 1)) continue;
                    found = true;
                    object[] args = null;
                    try { if (arg != null) args = new[] { Convert(arg, p[0].ParameterType) }; }
                    catch (Exception) { Out.WriteLine("Bad argument for " + method + ": " + arg); break; }
                    FrameLoop.Guard(() => m.Invoke(c, args));
                    break;
                }
            if (!found) Out.WriteLine("No method " + method + (arg == null ? "()" : "(arg)") + " on " + name);
        }

        static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s, true);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>Press at (x1, y1), move to (x2, y2) over half a second, release (screen pixels). With a name the press
        /// is on that active object: its drag handlers get begin, drag and end with the pointer's position and delta, as
        /// the EventSystem gives them.</summary>
        public static void Drag(float x1, float y1, float x2, float y2, string name = null)
        {
            GameObject g = null;
            if (name != null && (g = Find(name)) == null) return;
            var e = new PointerEventData { position = new Vector2(x1, y1) };
            Input.mousePosition = new Vector3(x1, y1, 0);
            Input.SetMouseButton(0, true);
            FrameLoop.Step();
            for (int i = 1; i <= 30; i++)
            {
                Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 30f, y1 + (y2 - y1) * i / 30f, 0);
                bool first = i == 1;
                FrameLoop.Step(() => {
                    e.delta = (Vector2)Input.mousePosition - e.position;
                    e.position = Input.mousePosition;
                    if (first) Each<IBeginDragHandler>(g, h => h.OnBeginDrag(e));
                    Each<IDragHandler>(g, h => h.OnDrag(e));
                });
            }
            Input.SetMouseButton(0, false);
            e.delta = Vector2.zero;
            FrameLoop.Step(() => Each<IEndDragHandler>(g, h => h.OnEndDrag(e)));
        }

        // Each handler of the type on the object (none without an object), as the EventSystem calls them.
        static void Each<T>(GameObject g, Action<T> call)
        {
            if (g != null) foreach (T h in g.GetComponents<T>()) FrameLoop.Guard(() => call(h));
        }

        /// <summary>The screen: each active object with a text or a sprite, indented by its depth.</summary>
        public static string Show()
        {
            var sb = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.parent == null) Show(t, 0, sb);
            return sb.ToString();
        }

        // An object's line: its texts, sprites and "[tap]" when it takes touches; printed when it or an object under it has one.
        static bool Show(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return false;
            var parts = new List<string>();
            foreach (Text x in t.GetComponents<Text>()) if (!string.IsNullOrEmpty(x.text)) parts.Add("\"" + x.text.Replace("\n", "\\n") + "\"");
            foreach (Image x in t.GetComponents<Image>()) if (x.sprite != null) parts.Add("<" + x.sprite.name + ">");
            foreach (SpriteRenderer x in t.GetComponents<SpriteRenderer>()) if (x.sprite != null) parts.Add("<" + x.sprite.name + ">");
            foreach (WebViewObject x in t.GetComponents<WebViewObject>()) if (x.GetVisibility()) parts.Add("<web " + x.Url + ">");
            if (t.GetComponents<IEventSystemHandler>().Length > 0) parts.Add("[tap]");
            int at = sb.Length;
            sb.Append(new string(' ', depth * 2)).Append(t.name).Append(parts.Count > 0 ? " " + string.Join(" ", parts) : "").Append('\n');
            bool any = parts.Count > 0;
            foreach (Transform c in t) any |= Show(c, depth + 1, sb);
            if (!any) sb.Length = at;
            return any;
        }
    }
}
