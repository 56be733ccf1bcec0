// Stand-in for Unity's rendering types (renderers, sprites, materials, text meshes, assets, animation, particles): they keep state and draw nothing.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;
        public bool receiveShadows;
        [NonSerialized] Material instanceMaterial;
        public Material sharedMaterial;
        public Material[] sharedMaterials = new Material[0];
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material material
        {
            get
            {
                if (instanceMaterial == null)
                {
                    instanceMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                    sharedMaterial = instanceMaterial;
                }
                return instanceMaterial;
            }
            set { instanceMaterial = value; sharedMaterial = value; }
        }
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth, endWidth;
        public Color startColor = Color.white, endColor = Color.white;
        readonly List<Vector3> positions = new List<Vector3>();
        public void SetPosition(int index, Vector3 position) { while (positions.Count <= index) positions.Add(Vector3.zero); positions[index] = position; }
        public Vector3 GetPosition(int index) { return index < positions.Count ? positions[index] : Vector3.zero; }
    }
    public class TrailRenderer : Renderer { public float time = 5f; public void Clear() { } }

    public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!found.TryGetValue(name, out s) || !Alive(s)) { s = new Shader(); s.name = name; found[name] = s; }
            return s;
        }
        public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public int renderQueue = 2000;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> kv in source.props) props[kv.Key] = kv.Value;
        }
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; props[n] = c; }
        public Color GetColor(string n) { if (n == "_Color") return color; object v; return props.TryGetValue(n, out v) && v is Color ? (Color)v : Color.black; }
        public void SetFloat(string n, float f) { props[n] = f; }
        public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
        public void SetInt(string n, int i) { props[n] = (float)i; }
        public int GetInt(string n) { return (int)GetFloat(n); }
        public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; props[n] = t; }
        public Texture GetTexture(string n) { if (n == "_MainTex") return mainTexture; object v; return props.TryGetValue(n, out v) ? v as Texture : null; }
        public void SetVector(string n, Vector4 v) { props[n] = v; }
        public bool HasProperty(string n) { return n == "_Color" || n == "_MainTex" || props.ContainsKey(n); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[Math.Max(0, width * height)]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.pixels[i] = Color.white; return t; } }
        public Color GetPixel(int x, int y) { int i = y * width + x; return i >= 0 && i < pixels.Length ? pixels[i] : Color.clear; }
        public void SetPixel(int x, int y, Color c) { int i = y * width + x; if (i >= 0 && i < pixels.Length) pixels[i] = c; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Rect textureRect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite { texture = texture, rect = rect, textureRect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
            s.name = texture != null ? texture.name : "Sprite";
            return s;
        }
    }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public float offsetZ;
        public FontStyle fontStyle;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public Font font;
        public bool richText = true;
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
        /// <summary>A text asset holding a file's contents (as a scene hands a data file to a script).</summary>
        public static TextAsset FromFile(string path)
        {
            TextAsset t = new TextAsset(System.IO.File.ReadAllBytes(path));
            t.name = System.IO.Path.GetFileNameWithoutExtension(path);
            return t;
        }
        public string text
        {
            get
            {
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class GUIText : Behaviour { public string text = ""; public Color color = Color.white; }

    // ---- animation (state only) ----
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public class AnimationClip : Object { public float length = 1f; public bool legacy; public WrapMode wrapMode; }
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time, normalizedTime, weight;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip == null ? 0f : clip.length; } }
    }
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [NonSerialized] string playingName;
        [NonSerialized] float startedAt;
        public bool isPlaying { get { return playingName != null && (Time.time - startedAt) < LengthOf(playingName); } }
        float LengthOf(string n) { return clip != null && clip.name == n ? clip.length : 1f; }
        public bool Play() { playingName = clip != null ? clip.name : ""; startedAt = Time.time; return true; }
        public bool Play(string animation) { playingName = animation; startedAt = Time.time; return true; }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { playingName = null; }
        public void Stop(string name) { if (playingName == name) playingName = null; }
        public bool IsPlaying(string name) { return playingName == name && isPlaying; }
        public void Rewind() { startedAt = Time.time; }
        public AnimationState this[string name] { get { return new AnimationState { name = name, clip = clip }; } }
        public System.Collections.IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
    }

    public class RuntimeAnimatorController : Object { }
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        public string CurrentState { get; private set; }
        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer) { CurrentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { CurrentState = stateName; }
        public void SetTrigger(string n) { triggers.Add(n); }
        public void ResetTrigger(string n) { triggers.Remove(n); }
        public bool IsTriggerSet(string n) { return triggers.Contains(n); }
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && v is bool && (bool)v; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string n, int v) { parameters[n] = v; }
        public int GetInteger(string n) { object v; return parameters.TryGetValue(n, out v) && v is int ? (int)v : 0; }
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
    }

    // ---- particles (state only) ----
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;
        public float playbackSpeed = 1f;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public bool isPaused { get; private set; }
        public int particleCount { get; private set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; isPaused = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; particleCount = 0; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
        public void Pause() { isPaused = true; }
        public void Clear() { particleCount = 0; }
        public void Clear(bool withChildren) { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
        public void Simulate(float t) { }
        public bool IsAlive() { return playing; }
        public bool IsAlive(bool withChildren) { return playing; }
    }
}
