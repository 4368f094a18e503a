// Stand-in for the Unity engine's Input: the keys and mouse buttons of the current frame and the mouse
// position, set by the host; "down" and "up" last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        static readonly bool[] button = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int b) { return buttonDown[b]; }
        public static bool GetMouseButton(int b) { return button[b]; }
        public static bool GetMouseButtonUp(int b) { return buttonUp[b]; }

        #region Host
        // A key pressed for the next frame (released after it: held and down in that frame, up in the one after).
        public static void PressKey(KeyCode key) { SetKey(key, true); tapped.Add(key); }
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == held.Contains(key)) return;
            if (pressed) { held.Add(key); down.Add(key); } else { held.Remove(key); up.Add(key); }
        }
        // Presses or releases a mouse button (0 left) for the frames that follow.
        public static void SetMouseButton(int b, bool pressed)
        {
            if (pressed == button[b]) return;
            button[b] = pressed;
            if (pressed) buttonDown[b] = true; else buttonUp[b] = true;
        }
        #endregion

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (KeyCode k in tapped) SetKey(k, false);
            tapped.Clear();
            for (int i = 0; i < 3; i++) buttonDown[i] = buttonUp[i] = false;
        }
        internal static void Reset() { EndFrame(); held.Clear(); up.Clear(); for (int i = 0; i < 3; i++) button[i] = false; mousePosition = Vector3.zero; }
    }
}
