// Stand-in for Unity's rendering types (renderers, sprites, shaders, materials, text meshes, text assets): they keep state and draw nothing.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material sharedMaterial;
        [System.NonSerialized] Material instanceMaterial;
        /// <summary>The renderer's own copy of its material (made on first use, as Unity does).</summary>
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
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            // Any name gives a shader here, made on first request; Unity returns null for a shader
            // it cannot find.
            if (!found.TryGetValue(name, out s) || !Alive(s)) { s = new Shader(); s.name = name; found[name] = s; }
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color;
            foreach (KeyValuePair<string, object> kv in source.props) props[kv.Key] = kv.Value;
        }
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; props[n] = c; }
        public Color GetColor(string n) { if (n == "_Color") return color; object v; return props.TryGetValue(n, out v) && v is Color ? (Color)v : Color.black; }
        public void SetFloat(string n, float f) { props[n] = f; }
        public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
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
}
