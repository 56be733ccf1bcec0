// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): static touch and drag events that the host raises on a picked object.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>One touch event as the handlers see it.</summary>
    public class Gesture
    {
        /// <summary>The object under the finger (null when the touch hit nothing).</summary>
        public GameObject pickedObject;
        /// <summary>Screen position of the finger.</summary>
        public Vector2 position;
        /// <summary>Screen movement since the previous event of this touch.</summary>
        public Vector2 deltaPosition;
        /// <summary>Screen position where the touch began.</summary>
        public Vector2 startPosition;

        /// <summary>The finger's screen position projected into the world at distance z from the main camera (screen = world when there is no camera).</summary>
        public Vector3 GetTouchToWorldPoint(float z)
        {
            Camera camera = Camera.main;
            if (camera == null) return new Vector3(position.x, position.y, z);
            return camera.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
        }
    }

    public static class EasyTouch
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);

        public static event TouchDownHandler On_TouchDown;
        public static event DragStartHandler On_DragStart;
        public static event DragHandler On_Drag;
        public static event DragEndHandler On_DragEnd;

        private static GameObject dragPicked;
        private static Vector2 dragStart;
        private static Vector2 dragLast;
        private static bool dragging;

        static EasyTouch()
        {
            Engine.Resetting += Clear;
        }

        private static void Clear()
        {
            On_TouchDown = null;
            On_DragStart = null;
            On_Drag = null;
            On_DragEnd = null;
            dragPicked = null;
            dragging = false;
        }

        /// <summary>Host hook: a finger goes down at `position` on `picked` (null for empty space).</summary>
        public static void RaiseTouchDown(GameObject picked, Vector2 position)
        {
            Gesture gesture = new Gesture { pickedObject = picked, position = position, startPosition = position };
            if (On_TouchDown != null) On_TouchDown(gesture);
        }

        /// <summary>Host hook: a drag begins at `position` on `picked`.</summary>
        public static void RaiseDragStart(GameObject picked, Vector2 position)
        {
            dragPicked = picked;
            dragStart = position;
            dragLast = position;
            dragging = true;
            Gesture gesture = new Gesture { pickedObject = picked, position = position, startPosition = position };
            if (On_DragStart != null) On_DragStart(gesture);
        }

        /// <summary>Host hook: the dragging finger moves to `position` (the object picked at the start stays picked).</summary>
        public static void RaiseDrag(Vector2 position)
        {
            if (!dragging) return;
            Gesture gesture = new Gesture { pickedObject = dragPicked, position = position, deltaPosition = position - dragLast, startPosition = dragStart };
            dragLast = position;
            if (On_Drag != null) On_Drag(gesture);
        }

        /// <summary>Host hook: the dragging finger is lifted at `position`.</summary>
        public static void RaiseDragEnd(Vector2 position)
        {
            if (!dragging) return;
            Gesture gesture = new Gesture { pickedObject = dragPicked, position = position, deltaPosition = position - dragLast, startPosition = dragStart };
            dragging = false;
            dragPicked = null;
            if (On_DragEnd != null) On_DragEnd(gesture);
        }

        /// <summary>Host hook: a whole drag of `picked` from `from` to `to` in `steps` moves, one frame (Engine.Step) between events.</summary>
        public static void RaiseDragSequence(GameObject picked, Vector2 from, Vector2 to, int steps = 5, float frameSeconds = 1f / 60f)
        {
            if (steps < 1) steps = 1;
            RaiseDragStart(picked, from);
            Engine.Step(frameSeconds);
            for (int i = 1; i <= steps; i++)
            {
                RaiseDrag(Vector2.Lerp(from, to, (float)i / steps));
                Engine.Step(frameSeconds);
            }
            RaiseDragEnd(to);
        }
    }
}
