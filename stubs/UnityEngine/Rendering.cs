// Stand-in for the Unity engine's rendering, audio and animation components. Nothing is drawn or
// played: these hold the values the game sets (sprites, colours, sorting, clips, volumes, animator
// bools) and answer what it reads. The Camera maps screen pixels to the world orthographically.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; }
        public float mipMapBias { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The format and mipChain arguments are ignored and no pixel storage is made, unlike
        /// Unity, which allocates a texture of that format with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Nothing is drawn, so what is read back is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class ImageConversion
    {
        /// <summary>A PNG of the texture's size; its pixels are blank (transparent), nothing being drawn.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var raw = new byte[(tex.width * 4 + 1) * tex.height];
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, tex.width);
            WriteInt(header, 4, tex.height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            var packed = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            WriteInt(b, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(b, data.Length + 8, (int)~crc);
            s.Write(b, 0, b.Length);
        }

        /// <summary>There is nothing to decode the bytes for.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Any non-null bytes give true and the texture keeps its size, unlike Unity, which
            // decodes a PNG or JPG into the texture, resizing it to the image, and returns false
            // for bytes it cannot decode.
            return data != null;
        }
    }

    public class Material : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public enum AudioType { MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public class TextAsset : Object
    {
        /// <summary>
        /// Nothing sets text in this stub, so it is null and bytes gives an empty array, unlike
        /// Unity, where both hold the asset's contents.
        /// </summary>
        public string text { get; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
    }

    public class Camera : Behaviour
    {
        [SerializeField] internal float m_OrthographicSize = 5;

        /// <summary>The first enabled, active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var cam in EnginePlayer.Find<Camera>())
                    if (cam.tag == "MainCamera" && cam.isActiveAndEnabled) return cam;
                return null;
            }
        }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public RenderTexture targetTexture { get; set; }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        float UnitsPerPixel { get { return 2 * m_OrthographicSize / Screen.height; } }

        /// <summary>
        /// The camera's rotation is ignored and it is always treated as orthographic, unlike Unity,
        /// which also projects through perspective cameras; with size 5 on the 1920-pixel-high
        /// screen one pixel is 10/1920 world units, so the screen centre (540, 960) maps to the
        /// camera's own x and y.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public int sortingLayerID;
        public bool overrideSorting;
        public AdditionalCanvasShaderChannels additionalShaderChannels;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingLayerID;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        public struct MainModule
        {
            public int maxParticles { get; set; }
        }

        /// <summary>
        /// MainModule is a plain struct copy here, so setting maxParticles on what main returns
        /// changes nothing later reads, unlike Unity, where the module writes through to its
        /// system; the count starts at 1000.
        /// </summary>
        public MainModule main { get; } = new MainModule { maxParticles = 1000 };
        public void Play(bool withChildren) { }
        /// <summary>
        /// No particles exist, so 0 is always returned and the array is left untouched, unlike
        /// Unity, which fills it with the live particles and returns their count.
        /// </summary>
        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;

        /// <summary>States take no time, there being no clips.</summary>
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
    }

    public class Animation : Behaviour
    {
        public void Play() { }
        public void Stop() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>The clips played at a point, in order (a device would mix them in).</summary>
        public static readonly List<AudioClip> PlayedClips = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Pause or Stop, since no clip plays out, unlike Unity, where
        /// it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            PlayedClips.Add(clip);
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>The art is missing: every sprite asked for is a blank one of that name, the same each time.</summary>
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public Sprite GetSprite(string name)
        {
            if (name == null) return null;
            if (!sprites.TryGetValue(name, out var sprite)) sprites[name] = sprite = new Sprite { name = name };
            return sprite;
        }
    }
}

namespace UnityEngine.Profiling
{
    /// <summary>There is no profiler to record the samples.</summary>
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName;
        public int sortingOrder;
    }
}
