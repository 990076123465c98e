// Stand-in for the Unity engine's assets and the components that show or play them: Resources
// (reads <dataPath>/Resources: .prefab layout text, .json/.txt, .png, .wav, .ttf), Texture2D (pixels,
// PNG read and written), Sprite, AudioClip and AudioSource (logs what it plays), Animator (records
// the state), SpriteRenderer, ParticleSystem, WWW (file:// only), Canvas and CanvasGroup.
// Nothing is drawn and no sound is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Font : Object { }

    public class Material : Object { }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        /// <summary>
        /// The depth argument is ignored here; Unity uses it for the bits of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mipChain arguments are ignored, and pixels are always held as Color32.
        /// Unity stores the texture in the given format and, when mipChain is true, with mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            // Coordinates outside the texture are always clamped to the edge here; Unity clamps or
            // repeats them according to the texture's wrap mode.
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        // Nothing is rendered here, so what is read back is blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
            }
        }

        /// <summary>
        /// Empty here; in Unity, Apply uploads the pixels set since the last call to the GPU.
        /// </summary>
        public void Apply() { }

        // PNG rows run top to bottom; Unity's pixel rows run bottom to top.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            WriteInt(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
            data.CopyTo(b, 8);
            WriteInt(b, 8 + data.Length, (int)Crc(b, 4, 4 + data.Length));
            s.Write(b, 0, b.Length);
        }

        static uint Crc(byte[] b, int start, int count)
        {
            uint c = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        static int ReadInt(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        // Reads 8-bit grey, RGB and RGBA PNGs without interlacing (what the placeholder art is).
        internal static Texture2D FromPng(byte[] png, string name)
        {
            int w = ReadInt(png, 16), h = ReadInt(png, 20), colorType = png[25];
            int channels = colorType == 6 ? 4 : colorType == 2 ? 3 : colorType == 4 ? 2 : 1;
            MemoryStream idat = new MemoryStream();
            for (int at = 8; at + 8 <= png.Length;)
            {
                int length = ReadInt(png, at);
                if (Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT") idat.Write(png, at + 8, length);
                at += length + 12;
            }
            idat.Position = 0;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
            byte[] data = raw.ToArray();
            int stride = w * channels;
            byte[] prev = new byte[stride], row = new byte[stride];
            Texture2D tex = new Texture2D(w, h) { name = name };
            for (int y = 0; y < h; y++)
            {
                int filter = data[y * (stride + 1)];
                Array.Copy(data, y * (stride + 1) + 1, row, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? row[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                    row[i] = (byte)(row[i] + add);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * channels;
                    byte r = row[o], g = channels >= 3 ? row[o + 1] : r, bl = channels >= 3 ? row[o + 2] : r;
                    byte al = channels == 4 ? row[o + 3] : channels == 2 ? row[o + 1] : (byte)255;
                    tex.pixels[(h - 1 - y) * w + x] = new Color32(r, g, bl, al);
                }
                byte[] swap = prev; prev = row; row = swap;
            }
            return tex;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }

        // Reads the length from a WAV file's "fmt " and "data" chunks.
        internal static AudioClip FromWav(byte[] wav, string name)
        {
            int byteRate = 1, size = 0;
            for (int at = 12; at + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, at, 4);
                int length = BitConverter.ToInt32(wav, at + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
                if (id == "data") size = length;
                at += 8 + length + (length & 1);
            }
            return new AudioClip { name = name, length = (float)size / byteRate };
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".prefab", ".png", ".json", ".txt", ".wav", ".ttf" };

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        internal static void Clear() { loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(Root, path + ext);
                // Only the first existing file in the extensions order is considered, and a type
                // mismatch gives null. Unity picks, among assets sharing the path, one of the
                // requested type.
                if (File.Exists(file)) return FromFile(file, path + ext, type);
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, Path.Combine(path, Path.GetFileName(f)), typeof(T)) as T)
                .Where(a => a != null).ToArray();
        }

        static Object FromFile(string file, string key, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file);
            if (ext == ".png" && type == typeof(Sprite))
            {
                Texture2D tex = (Texture2D)FromFile(file, key, typeof(Texture2D));
                return Cached(key + ":sprite", () => Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
            }
            Object asset = Cached(key, () =>
            {
                switch (ext)
                {
                    case ".prefab": return Layout.Prefab(File.ReadAllText(file), name);
                    case ".png": return Texture2D.FromPng(File.ReadAllBytes(file), name);
                    case ".wav": return AudioClip.FromWav(File.ReadAllBytes(file), name);
                    case ".ttf": return new Font { name = name };
                    default: return new TextAsset { name = name, text = File.ReadAllText(file) };
                }
            });
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!loaded.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = make();
                loaded[key] = asset;
            }
            return asset;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time < startedAt + clip.length); }
        }

        public void Play()
        {
            // A disabled source or a missing clip returns silently here; Unity logs a warning when
            // asked to play a disabled AudioSource.
            if (!isActiveAndEnabled || clip == null) return;
            playing = true;
            startedAt = Time.time;
            Debug.Log("sound " + clip.name);
        }

        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        internal string state = "";

        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// The transitionDuration argument is ignored and the state changes at once; Unity blends
        /// into the new state over that normalized time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
    }

    public sealed class AnimationEvent
    {
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public string functionName = "";
    }

    public class Renderer : Behaviour
    {
        public Material material;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set, since nothing here stops the system; in Unity it turns
        /// false when a non-looping system has finished.
        /// </summary>
        public void Play() { isPlaying = true; }

        internal override void CopyState(Component source) { isPlaying = playOnAwake; }
    }

    public class WWW
    {
        public Texture2D texture { get; private set; }

        public WWW(string url)
        {
            string file = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(file)) texture = Texture2D.FromPng(File.ReadAllBytes(file), "");
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
