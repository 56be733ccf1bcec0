// Stand-in for UnityEngine.Camera and Screen: cameras convert between screen pixels and world points (orthographic or perspective).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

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
        public static Camera current { get { return main; } }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> r = new List<Camera>();
                foreach (Object o in Engine.FindAll(typeof(Camera), false)) if (((Camera)o).enabled) r.Add((Camera)o);
                return r.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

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
        public Vector3 ViewportToWorldPoint(Vector3 v) { Rect pr = pixelRect; return ScreenToWorldPoint(new Vector3(pr.x + v.x * pr.width, pr.y + v.y * pr.height, v.z)); }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 s = WorldToScreenPoint(w); Rect pr = pixelRect;
            return new Vector3(pr.width == 0 ? 0 : (s.x - pr.x) / pr.width, pr.height == 0 ? 0 : (s.y - pr.y) / pr.height, s.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { Rect pr = pixelRect; return new Vector3(pr.width == 0 ? 0 : (s.x - pr.x) / pr.width, pr.height == 0 ? 0 : (s.y - pr.y) / pr.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect pr = pixelRect; return new Vector3(pr.x + v.x * pr.width, pr.y + v.y * pr.height, v.z); }
        /// <summary>A ray from the camera through a screen point, along the camera's forward axis (orthographic) or from its position.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            if (orthographic) return new Ray(near - transform.forward * nearClipPlane, transform.forward);
            return new Ray(transform.position, near - transform.position);
        }
        public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
        public void Render() { }
    }

    public class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; } }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        /// <summary>Screen size in pixels (a host or test may change it).</summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get { return 160f; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void ResetState() { width = 1280; height = 720; orientation = ScreenOrientation.LandscapeLeft; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
}
