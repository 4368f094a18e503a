// Stand-in for the Unity engine's Input: the keys and mouse buttons of the current frame and the mouse
// position, set by the host; "down" and "up" last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly bool[] button = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int b) { return buttonDown[b]; }
        public static bool GetMouseButton(int b) { return button[b]; }
        public static bool GetMouseButtonUp(int b) { return buttonUp[b]; }

        #region Host
        // A key pressed for the next frame.
        public static void PressKey(KeyCode key) { down.Add(key); }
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
            down.Clear();
            for (int i = 0; i < 3; i++) buttonDown[i] = buttonUp[i] = false;
        }
        internal static void Reset() { EndFrame(); for (int i = 0; i < 3; i++) button[i] = false; mousePosition = Vector3.zero; }
    }
}
