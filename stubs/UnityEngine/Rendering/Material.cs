// Stand-in for the Unity engine: materials and shaders, keeping property values (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        /// <summary>Host-facing: the properties this shader declares (Material.HasProperty looks here too).</summary>
        public readonly List<string> propertyNames = new List<string>();

        public Shader()
        {
        }

        public Shader(string name, params string[] properties)
        {
            this.name = name;
            propertyNames.AddRange(properties);
        }

        /// <summary>Returns the shader of that name, the same object on every call.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any name gives a shader here, made with no declared properties on its first request,
            // whereas Unity's Shader.Find returns null for a shader it cannot find.
            if (!known.TryGetValue(name, out Shader shader))
            {
                shader = new Shader(name);
                known[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Shader materialShader;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            materialShader = shader;
            name = "New Material";
        }

        public Material(Material source)
        {
            name = source.name;
            materialShader = source.materialShader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Shader shader
        {
            get { return materialShader; }
            set { materialShader = value; }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        /// <summary>True when the shader declares the property or a value has been set for it.</summary>
        public bool HasProperty(string propertyName)
        {
            return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName)
                || (materialShader != null && materialShader.propertyNames.Contains(propertyName));
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color c) ? c : default(Color);
        }

        public void SetTexture(string propertyName, Texture value)
        {
            textures[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            return textures.TryGetValue(propertyName, out Texture t) ? t : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return offsets.TryGetValue(propertyName, out Vector2 v) ? v : default(Vector2);
        }
    }
}
