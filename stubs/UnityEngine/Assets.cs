// Stand-in for the Unity engine: the asset types (Material, Shader, Texture, Texture2D, Mesh, AudioClip, TextAsset); blank ones keep what is set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        internal Material(string name)
        {
            this.name = name;
            shader = Shader.Find("Diffuse");
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { textures.TryGetValue("_MainTex", out Texture t); return t; }
            set { textures["_MainTex"] = value; }
        }

        // The built-in shaders' _Color starts white.
        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader() { }

        public static Shader Find(string name)
        {
            // Any name gives a shader here, made on first request and then reused, whereas Unity
            // returns null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])mVertices.Clone(); }
            set { mVertices = (Vector3[])value.Clone(); }
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }

        // A blank clip holds no sound.
        public float length { get { return 0f; } }
    }

    public class TextAsset : Object
    {
        internal TextAsset() { }

        public string text { get; internal set; }
    }
}
