// Stand-in for UnityEngine's rendering, texture, audio and animation types: nothing is drawn or played; settings and pixels are kept.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Keeps camera, material, texture and audio settings for game code to read and set, with each
    /// texture's pixels held as a bottom-up Color array; nothing is drawn. Camera projections come
    /// from the view half-sizes in Half, and Blit, ReadPixels and GL.Clear move pixels between
    /// textures through RenderTexture.active.
    /// </summary>
    public enum ShadowCastingMode { On, ShadowsOnly }
}

namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1 }
    public enum TextureFormat { RGBA32 = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        float PixelWidth => targetTexture ? targetTexture.width : Screen.width;
        float PixelHeight => targetTexture ? targetTexture.height : Screen.height;
        internal float aspect => rect.width * PixelWidth / (rect.height * PixelHeight);
        // half size of the view: at unit distance (perspective) or in world units (orthographic)
        internal Vector2 Half()
        {
            float h = orthographic ? orthographicSize : MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(h * aspect, h);
        }

        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; rect = other.rect;
            targetTexture = other.targetTexture; depthTextureMode = other.depthTextureMode;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }
        /// <summary>
        /// Render and RenderWithShader do nothing here, unlike Unity, which draws the scene into
        /// the target; a target's pixels change only through Blit, ReadPixels or GL.Clear.
        /// </summary>
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, t.forward), w = orthographic ? 1 : z;
            Vector2 h = Half();
            return new Vector3(0.5f + 0.5f * Vector3.Dot(d, t.right) / (h.x * w), 0.5f + 0.5f * Vector3.Dot(d, t.up) / (h.y * w), z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            Vector2 h = Half();
            float x = 2 * (pos.x / PixelWidth - rect.x) / rect.width - 1, y = 2 * (pos.y / PixelHeight - rect.y) / rect.height - 1;
            Vector3 side = t.right * (x * h.x) + t.up * (y * h.y);
            if (orthographic) return new Ray(t.position + side + t.forward * nearClipPlane, t.forward);
            Vector3 dir = t.forward + side;
            return new Ray(t.position + dir * nearClipPlane, dir);
        }
    }

    public static class GeometryUtility
    {
        // left, right, bottom, top, near, far; normals point inwards
        public static Plane[] CalculateFrustumPlanes(Camera cam)
        {
            Transform t = cam.transform;
            Vector3 p = t.position, r = t.right, u = t.up, f = t.forward;
            Vector2 h = cam.Half();
            Plane[] planes = new Plane[6];
            if (cam.orthographic)
            {
                planes[0] = new Plane(r, p - r * h.x); planes[1] = new Plane(-r, p + r * h.x);
                planes[2] = new Plane(u, p - u * h.y); planes[3] = new Plane(-u, p + u * h.y);
            }
            else
            {
                planes[0] = new Plane(r + f * h.x, p); planes[1] = new Plane(f * h.x - r, p);
                planes[2] = new Plane(u + f * h.y, p); planes[3] = new Plane(f * h.y - u, p);
            }
            planes[4] = new Plane(f, p + f * cam.nearClipPlane);
            planes[5] = new Plane(-f, p + f * cam.farClipPlane);
            return planes;
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 e = bounds.extents;
            foreach (Plane pl in planes)
            {
                Vector3 n = pl.normal;
                if (pl.GetDistanceToPoint(bounds.center) + MathF.Abs(n.x) * e.x + MathF.Abs(n.y) * e.y + MathF.Abs(n.z) * e.z < 0) return false;
            }
            return true;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
        Shader() { }
        public static Shader Find(string name)
        {
            // An unknown name makes and keeps a new shader here, while Unity's Shader.Find returns
            // null when no shader has that name.
            if (!all.TryGetValue(name, out Shader s)) all[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        // unset colours read as the shader defaults: white for _Color, black otherwise
        public Color GetColor(string name) { return props.TryGetValue(name, out object v) && v is Color c ? c : name == "_Color" ? Color.white : Color.black; }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Texture GetTexture(string name) { return props.TryGetValue(name, out object v) ? v as Texture : null; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetInt(string name, int value) { props[name] = (float)value; }
        /// <summary>
        /// Always true here and sets up nothing, while Unity's SetPass activates the pass for GL
        /// drawing.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object
    {
        // row 0 is the bottom, as in Unity's GetPixels order
        internal Color[] pixels = new Color[0];
        public int width { get; internal set; }
        public int height { get; internal set; }
        internal void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { Resize(width, height); }
    }

    public class Texture2D : Texture
    {
        static Texture2D black;

        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public static Texture2D blackTexture { get { return black ? black : black = new Texture2D(4, 4); } }

        public Color GetPixel(int x, int y) { return pixels[Wrap(y, height) * width + Wrap(x, width)]; }
        /// <summary>
        /// Out-of-range coordinates always repeat here, whatever the wrap mode, while Unity clamps
        /// or repeats them by the texture's wrapMode.
        /// </summary>
        static int Wrap(int v, int n) { return (v % n + n) % n; }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("SetPixels: array size is smaller than width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        public Color32[] GetPixels32(int miplevel) { return Array.ConvertAll(pixels, c => (Color32)c); }

        public byte[] GetRawTextureData()
        {
            byte[] b = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[i];
                b[4 * i] = c.r; b[4 * i + 1] = c.g; b[4 * i + 2] = c.b; b[4 * i + 3] = c.a;
            }
            return b;
        }
        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length < pixels.Length * 4) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            SetRaw(data, false);
        }
        void SetRaw(byte[] d, bool topDown)
        {
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = 4 * ((topDown ? height - 1 - y : y) * width + x);
                    pixels[y * width + x] = new Color32(d[i], d[i + 1], d[i + 2], d[i + 3]);
                }
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            // With no active render texture this returns without reading anything, while Unity
            // reads from the screen.
            if (!rt) return;
            int sx = (int)source.x, sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int x = sx + i, y = sy + j, dx = destX + i, dy = destY + j;
                    if (x >= 0 && y >= 0 && x < rt.width && y < rt.height && dx >= 0 && dy >= 0 && dx < width && dy < height)
                        pixels[dy * width + dx] = rt.pixels[y * rt.width + x];
                }
        }

        public bool Reinitialize(int width, int height) { Resize(width, height); return true; }
        /// <summary>
        /// Apply and Compress do nothing here: the pixel array is written directly, where Unity
        /// needs Apply to upload the changes to the GPU.
        /// </summary>
        public void Apply() { }
        public void Compress(bool highQuality) { }

        // PNG/JPG file to texture through StbImageSharp; null when the file is missing
        internal static Texture2D Decode(string file)
        {
            if (!File.Exists(file)) return null;
            ImageResult img = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            Texture2D t = new Texture2D(img.Width, img.Height);
            t.SetRaw(img.Data, true);
            return t;
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
        // copies the pixels (nearest sample when sizes differ); the material's shader is not run
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            RenderTexture.active = dest;
            if (!dest || !source || source.pixels.Length == 0) return;
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.pixels[y * dest.width + x] = source.pixels[y * source.height / dest.height * source.width + x * source.width / dest.width];
        }
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active) Array.Fill(RenderTexture.active.pixels, backgroundColor);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int lightmapIndex = -1;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool useLightProbes = true;
        Material[] mats = { new Material(Shader.Find("Standard")) };
        [NonSerialized] Material instance;

        // the world box of a unit cube under the transform
        public Bounds bounds { get { return Physics.Box(transform, Vector3.zero, Vector3.one); } }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
        }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
        // the renderer's own copy of its shared material, made on first use
        public Material material
        {
            get
            {
                if (!sharedMaterial) return null;
                if (!instance || sharedMaterial != instance) sharedMaterial = instance = new Material(sharedMaterial);
                return instance;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public static class Resources
    {
        // Resources/<path>.png beside the program
        public static Object Load(string path)
        {
            Texture2D t = Texture2D.Decode(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"));
            if (t) t.name = Path.GetFileName(path);
            return t;
        }
        public static void UnloadUnusedAssets() { }
    }

    public class WWW
    {
        readonly string path;
        /// <summary>
        /// Only a local file path is read here, unlike Unity's WWW, which downloads the URL; each
        /// read of texture decodes the file again.
        /// </summary>
        public WWW(string url) { path = url.StartsWith("file://") ? url.Substring(7) : url; }
        public Texture2D texture { get { return Texture2D.Decode(path); } }
    }

    public class Animation : Behaviour
    {
        public bool Play() { return true; }
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop because nothing plays, unlike Unity, where it turns
        /// false when the clip ends; PlayOneShot plays nothing.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { isPlaying = false; }
    }
}
