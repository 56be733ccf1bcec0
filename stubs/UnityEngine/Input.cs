// Stand-in for UnityEngine.Input: touch, mouse, key and axis state that a test or the host sets before a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();

        // ---- set by a test or the host ----
        /// <summary>Touches seen during the next frames (phases are not advanced automatically; ClearTouches to lift).</summary>
        public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }
        public static void AddTouch(Vector2 position, TouchPhase phase, int fingerId = 0, Vector2 deltaPosition = default(Vector2))
        {
            touchList.Add(new Touch { fingerId = fingerId, position = position, rawPosition = position, deltaPosition = deltaPosition, phase = phase, tapCount = 1 });
        }
        public static void ClearTouches() { touchList.Clear(); }
        /// <summary>Mouse position in screen pixels.</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        /// <summary>Presses (true) or releases (false) a mouse button; Down/Up hold for the next frame only.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !mouseHeld[button]) mouseDown[button] = true;
            if (!pressed && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = pressed;
        }
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && keysHeld.Add(key)) keysDown.Add(key);
            if (!pressed && keysHeld.Remove(key)) keysUp.Add(key);
        }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed && buttonsHeld.Add(buttonName)) buttonsDown.Add(buttonName);
            if (!pressed && buttonsHeld.Remove(buttonName)) buttonsUp.Add(buttonName);
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
            keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
        }
        internal static void ResetState()
        {
            touchList.Clear();
            for (int i = 0; i < 3; i++) { mouseHeld[i] = false; mouseDown[i] = false; mouseUp[i] = false; }
            keysHeld.Clear(); keysDown.Clear(); keysUp.Clear(); axes.Clear();
            buttonsHeld.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }

        // ---- read by the scripts ----
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool mousePresent { get { return true; } }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0f ? 1f : v < 0f ? -1f : 0f; }
        public static bool GetButton(string buttonName) { return buttonsHeld.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
        public static bool anyKey { get { return keysHeld.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2] || touchList.Count > 0; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
