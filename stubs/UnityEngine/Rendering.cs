// Stand-in for the Unity engine: meshes, materials, textures and the camera. There is no renderer:
// these keep what the code sets, and nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum BlendMode { SrcAlpha = 5, OneMinusSrcAlpha = 10 }
    public enum CullMode { Off = 0 }
    public enum ShadowCastingMode { Off = 0, On = 1 }
    public enum IndexFormat { UInt16 = 0, UInt32 = 1 }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public enum TextureFormat { RGBA32 = 4 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum FilterMode { Point = 0, Bilinear = 1 }

    public class Mesh : Object
    {
        private Vector3[] vertices_data = new Vector3[0];
        private int[] triangles_data = new int[0];

        public IndexFormat indexFormat { get; set; }
        public Color[] colors { get; set; } = new Color[0];
        public Vector2[] uv { get; set; } = new Vector2[0];

        public Vector3[] vertices
        {
            get { return vertices_data; }
            set { vertices_data = value ?? new Vector3[0]; }
        }

        /// <summary>Indices must point into the vertices already set, as in Unity.</summary>
        public int[] triangles
        {
            get { return triangles_data; }
            set
            {
                if (value.Length % 3 != 0) throw new ArgumentException("triangle index count must be a multiple of 3");
                foreach (int index in value)
                {
                    if (index < 0 || index >= vertices_data.Length) throw new ArgumentException("triangle index " + index + " is out of bounds (" + vertices_data.Length + " vertices)");
                }
                triangles_data = value;
            }
        }

        public void Clear()
        {
            vertices_data = new Vector3[0];
            triangles_data = new int[0];
            colors = new Color[0];
            uv = new Vector2[0];
        }

        /// <summary>Normals and bounds serve only the renderer, which is not here.</summary>
        public void RecalculateNormals() { }

        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        private Material shared;
        private bool is_own_copy;

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; is_own_copy = false; }
        }

        /// <summary>Reading it gives this renderer its own copy, so changes do not reach others sharing the material.</summary>
        public Material material
        {
            get
            {
                if (shared != null && !is_own_copy)
                {
                    shared = new Material(shared);
                    is_own_copy = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>There are no shader programs to check: any name gives a shader.</summary>
        public static Shader Find(string name)
        {
            // Unity returns null for a shader name it cannot find; here a new shader comes back
            // for every name.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader { get; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get; set; }

        public Material(Shader shader)
        {
            if (shader == null) throw new ArgumentNullException(nameof(shader));
            this.shader = shader;
            name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            ints = new Dictionary<string, int>(source.ints);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            keywords = new HashSet<string>(source.keywords);
        }

        public void SetFloat(string property_name, float value) { floats[property_name] = value; }
        public float GetFloat(string property_name) { return floats.TryGetValue(property_name, out float value) ? value : 0f; }
        public void SetInt(string property_name, int value) { ints[property_name] = value; }
        public void SetVector(string property_name, Vector4 value) { vectors[property_name] = value; }
        public Vector4 GetVector(string property_name) { return vectors.TryGetValue(property_name, out Vector4 value) ? value : new Vector4(); }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        internal override void Release() { pixels = null; }

        public Color[] GetPixels()
        {
            if (pixels == null) throw new UnityException("The Texture2D has been destroyed");
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != width * height) throw new ArgumentException("SetPixels needs width * height colours");
            pixels = (Color[])colors.Clone();
        }

        /// <summary>RGBA32 takes 4 bytes a pixel; any other length throws, as in Unity.</summary>
        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length != width * height * 4) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color(data[i * 4] / 255f, data[i * 4 + 1] / 255f, data[i * 4 + 2] / 255f, data[i * 4 + 3] / 255f);
            }
        }

        /// <summary>
        /// Nothing is uploaded, and makeNoLongerReadable is ignored. GetPixels keeps working after
        /// Apply(…, true), unlike Unity, where the texture stops being readable.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        /// <summary>Takes the size from a PNG header; the pixels are not decoded, as nothing draws them.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted; JPG data returns false here, while Unity also decodes
            // JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            pixels = new Color[width * height];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Graphics
    {
        /// <summary>Nothing to draw.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat = null) { }
    }

    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>A ray from the camera through a screen point, by the camera's field of view and rotation.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float view_width = Screen.width * rect.width, view_height = Screen.height * rect.height;
            double tan = Math.Tan(fieldOfView * Math.PI / 360.0);
            double x = ((pos.x - Screen.width * rect.x) / view_width * 2 - 1) * tan * view_width / view_height;
            double y = ((pos.y - Screen.height * rect.y) / view_height * 2 - 1) * tan;
            double length = Math.Sqrt(x * x + y * y + 1);
            Quaternion q = transform.rotation;
            double vx = x / length, vy = y / length, vz = 1 / length;
            // v' = v + 2w(q x v) + 2 q x (q x v)
            double tx = 2 * (q.y * vz - q.z * vy), ty = 2 * (q.z * vx - q.x * vz), tz = 2 * (q.x * vy - q.y * vx);
            Vector3 direction = new Vector3(
                (float)(vx + q.w * tx + q.y * tz - q.z * ty),
                (float)(vy + q.w * ty + q.z * tx - q.x * tz),
                (float)(vz + q.w * tz + q.x * ty - q.y * tx));
            // The ray starts at the camera's position, while Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, direction);
        }
    }
}
