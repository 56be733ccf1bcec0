// Stand-in for UnityEngine.Camera and Screen: cameras convert between screen pixels and world points (orthographic or perspective).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0, 0, 1, 1);

        internal static void ResetState() { Screen.ResetState(); }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }

        // view-space extents at distance z (half height)
        float HalfHeight(float z) { return orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfHeight(p.z), hw = hh * aspect;
            Rect pr = pixelRect;
            float nx = pr.width == 0 ? 0f : (p.x - pr.x) / pr.width * 2f - 1f;
            float ny = pr.height == 0 ? 0f : (p.y - pr.y) / pr.height * 2f - 1f;
            return transform.TransformPoint(new Vector3(nx * hw / Scale(transform.lossyScale.x), ny * hh / Scale(transform.lossyScale.y), p.z / Scale(transform.lossyScale.z)));
        }
        static float Scale(float s) { return s == 0f ? 1f : s; }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hh = HalfHeight(l.z), hw = hh * aspect;
            Rect pr = pixelRect;
            float sx = hw == 0f ? 0f : (l.x / hw + 1f) * 0.5f * pr.width + pr.x;
            float sy = hh == 0f ? 0f : (l.y / hh + 1f) * 0.5f * pr.height + pr.y;
            return new Vector3(sx, sy, l.z);
        }
        /// <summary>A ray from the camera through a screen point, along the camera's forward axis (orthographic) or from its position.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            if (orthographic) return new Ray(near - transform.forward * nearClipPlane, transform.forward);
            return new Ray(transform.position, near - transform.position);
        }
    }

    public static class Screen
    {
        /// <summary>Screen size in pixels (a host or test may change it).</summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        internal static void ResetState() { width = 1280; height = 720; }
    }
}
