// Stand-in for UnityEngine.Input: touch and mouse state that a test or the host sets before a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

        // ---- set by a test or the host ----
        /// <summary>The touches the next frames see (phases are not advanced by the engine; ClearTouches lifts them).</summary>
        public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }
        public static void AddTouch(Vector2 position, TouchPhase phase, int fingerId = 0, Vector2 deltaPosition = default(Vector2))
        {
            touchList.Add(new Touch { fingerId = fingerId, position = position, deltaPosition = deltaPosition, phase = phase, tapCount = 1 });
        }
        public static void ClearTouches() { touchList.Clear(); }
        /// <summary>Mouse position in screen pixels (origin bottom-left, Screen.width x Screen.height).</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        /// <summary>Presses (true) or releases (false) a mouse button; GetMouseButtonDown/Up see it during the next frame only.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !mouseHeld[button]) mouseDown[button] = true;
            if (!pressed && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = pressed;
        }

        internal static void EndFrame() { for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; } }
        internal static void ResetState()
        {
            touchList.Clear();
            for (int i = 0; i < 3; i++) { mouseHeld[i] = false; mouseDown[i] = false; mouseUp[i] = false; }
            mousePosition = Vector3.zero;
        }

        // ---- read by the scripts ----
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
    }
}
