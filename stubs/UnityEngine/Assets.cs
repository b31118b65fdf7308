// Stand-in for the Unity engine: assets (textures, sprites, text, materials, meshes, sounds) and
// Resources.Load reading the client's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    // Keeps its pixels in memory; nothing is uploaded or drawn.
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format and mipmap arguments are ignored in this stub, and pixels are always kept as
        /// Color values; Unity uses both arguments to choose how the texture is stored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[Math.Max(0, width * height)];
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here; Unity clamps or repeats them
            // according to the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels.Length == 0 ? Color.clear : pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return block;
        }

        public Color32[] GetPixels32()
        {
            return Array.ConvertAll(pixels, c => (Color32)c);
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
                }
            }
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        // The screen is never drawn, so what is read is blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            SetPixels(destX, destY, (int)source.width, (int)source.height, new Color[(int)source.width * (int)source.height]);
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public int antiAliasing { get; set; }
        public bool isPowerOfTwo { get; set; }
        public bool useMipMap { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// This keeps the normalized pivot that was passed to Create, such as (0.5, 0.5); Unity
        /// reports a sprite's pivot in pixels within its rect.
        /// </summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            // The bounds are always centred on the origin here, whatever the pivot; in Unity the
            // pivot shifts the centre of a sprite's bounds.
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset()
            : this(new byte[0])
        {
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here, so the result is never null; Unity returns null
            // when no shader has that name.
            return new Shader { name = name };
        }
    }

    // Keeps the properties set on it.
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            name = source.name;
        }

        public Shader shader { get; set; }
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        private T Get<T>(string key, T fallback)
        {
            return properties.TryGetValue(key, out object v) && v is T t ? t : fallback;
        }

        /// <summary>
        /// This is true only for properties that were set on this material or copied into it, not
        /// for every property the shader declares, which is what Unity checks.
        /// </summary>
        public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }
        public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { properties[propertyName + "_ST_offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + "_ST_scale"] = scale; }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST_scale", Vector2.one); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> pair in mat.properties)
            {
                properties[pair.Key] = pair.Value;
            }
        }

        internal override Object Clone()
        {
            return new Material(this) { name = name + "(Clone)" };
        }
    }

    // Substance materials: nothing is generated, so processing is always done.
    public class ProceduralMaterial : Material
    {
        public ProceduralMaterial(Shader shader)
            : base(shader)
        {
        }

        public bool isProcessing { get { return false; } }

        public void SetProceduralBoolean(string inputName, bool value) { SetFloat(inputName, value ? 1f : 0f); }
        public void RebuildTextures() { }
        public void RebuildTexturesImmediately() { }
        public void ClearCache() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0)
                {
                    return new Bounds();
                }
                var b = new Bounds(vertices[0], Vector3.zero);
                foreach (Vector3 v in vertices)
                {
                    b.Encapsulate(v);
                }
                return b;
            }
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }

        public void RecalculateNormals()
        {
            // The normals are left as zero vectors here; Unity computes them from the triangles
            // and vertices.
            normals = new Vector3[vertices.Length];
        }

    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    // Loads from the client's Resources folder: the folder named by UNITY_RESOURCES, or the first
    // 001_Gui/Resources (or Resources) found walking up from the program's folder.
    public static class Resources
    {
        private static string root;

        internal static string Root
        {
            get
            {
                if (root == null)
                {
                    root = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                    for (var dir = new DirectoryInfo(AppContext.BaseDirectory); root == null && dir != null; dir = dir.Parent)
                    {
                        foreach (string candidate in new[] { Path.Combine(dir.FullName, "001_Gui", "Resources"), Path.Combine(dir.FullName, "Resources") })
                        {
                            if (Directory.Exists(candidate))
                            {
                                root = candidate;
                                break;
                            }
                        }
                    }
                    root = root ?? Path.Combine(AppContext.BaseDirectory, "Resources");
                }
                return root;
            }
            set { root = value; }
        }

        // Without a type the engine returns whatever asset the path holds; here text and prefab files exist.
        // A missing path under the GUI's art folders stands for art and comes back as a blank texture,
        // which a caller that wants text or a prefab can't use; fonts, the faction variants (_cylon,
        // _human) that loaders try before or after a path, and missing paths elsewhere come back as
        // nothing.
        public static Object Load(string path)
        {
            Object asset = Load(path, typeof(Object));
            string art = path.Replace('\\', '/').TrimStart('/');
            if (asset == null && (art.StartsWith("GUI/") || art.StartsWith("Ui/Images/")) && !art.StartsWith("GUI/Fonts/")
                && !art.Contains("/_cylon/") && !art.Contains("/_human/"))
            {
                return Load(path, typeof(Texture2D));
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            string name = Path.GetFileName(path);
            bool prefabFile = file != null && file.EndsWith(".prefab");
            if (systemTypeInstance == typeof(GameObject) || prefabFile && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                return LoadPrefab(path, prefabFile ? file : null, name);
            }
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && IsText(file))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
            {
                // Any path gives a blank 2×2 texture, whether or not a file is there, and a Sprite
                // request is answered the same way; Unity returns null when nothing of that type
                // is at the path.
                return new Texture2D(2, 2) { name = name };
            }
            if (systemTypeInstance == typeof(Sprite))
            {
                return Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            }
            return null;
        }

        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // A prefab that only carries components is a plain file, <path>.prefab, naming the root's
        // component types one per line. A model or effect asked for as a GameObject that has no file
        // is a blank object; window prefabs (under Ui/Prefabs/ and GUI/) stay missing.
        private static GameObject LoadPrefab(string path, string file, string name)
        {
            string key = path.Replace('\\', '/').TrimStart('/');
            if (prefabs.TryGetValue(key, out GameObject prefab))
            {
                return prefab;
            }
            if (file == null && (key.StartsWith("Ui/Prefabs/") || key.StartsWith("GUI/")))
            {
                return null;
            }
            prefab = new GameObject(name, true);
            if (file != null)
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length > 0)
                    {
                        prefab.AddComponent(FindType(line.Trim()));
                    }
                }
            }
            prefabs[key] = prefab;
            return prefab;
        }

        private static Type FindType(string fullName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new TypeLoadException("Prefab component type not found: " + fullName);
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string name = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == name || Path.GetFileName(file) == name)
                {
                    return file;
                }
            }
            return null;
        }

        private static bool IsText(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case "":
                case ".txt":
                case ".json":
                case ".xml":
                case ".csv":
                case ".bytes":
                case ".html":
                case ".htm":
                case ".yaml":
                    return true;
                default:
                    return false;
            }
        }
    }
}
