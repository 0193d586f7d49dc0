// Stand-in for Unity's assets: Resources.Load (text assets and .prefab files from the Resources folder beside
// the program; blank placeholders for audio clips, sprites and textures; null for anything else missing),
// TextAsset, AudioClip, Sprite, Texture2D (a blank image of a size; encoded and read as PNG, also where the
// game asks for JPG) and PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        internal static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object cached)) return cached;
            string file = Path.Combine(Folder, path);
            string blankName = Path.GetFileName(path);
            Object asset = null;
            // Missing audio clips, sprites and textures come back below as blank placeholders,
            // unlike Unity, where Resources.Load returns null for a path with no asset.
            if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(file + ".prefab"))
                asset = PrefabReader.Read(file + ".prefab");
            else if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string text = new[] { ".xml", ".txt" }.Select(e => file + e).Where(File.Exists).Select(File.ReadAllText).FirstOrDefault();
                if (text != null) asset = new TextAsset(text) { name = blankName };
            }
            else if (type == typeof(AudioClip)) asset = new AudioClip { name = blankName };
            else if (type == typeof(Sprite)) asset = new Sprite { name = blankName };
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(1, 1) { name = blankName };
            if (asset != null) loaded[key] = asset;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }

        /// <summary>
        /// The rect and pivot are ignored in this stub; a Unity sprite keeps its rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A texture from PNG bytes: its size is read from the image header.</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
            return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
        }

        private static int BigEndian(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// Gives a blank white image of the texture's size whatever was drawn, unlike Unity, which
        /// encodes the texture's actual pixels.
        /// </summary>
        public static byte[] EncodeToPNG(this Texture2D tex) { return BlankPng(tex.width, tex.height); }

        /// <summary>The stand-in keeps no pixels, so it writes the same blank PNG here.</summary>
        public static byte[] EncodeToJPG(this Texture2D tex) { return BlankPng(tex.width, tex.height); }

        /// <summary>A valid all-white grayscale PNG of that size.</summary>
        public static byte[] BlankPng(int width, int height)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = Enumerable.Repeat((byte)255, width + 1).ToArray();
                row[0] = 0;
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", new[] { Be(width), Be(height), new byte[] { 8, 0, 0, 0, 0 } }.SelectMany(b => b).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = Encoding.ASCII.GetBytes(type);
            s.Write(Be(data.Length), 0, 4);
            s.Write(head, 0, 4);
            s.Write(data, 0, data.Length);
            s.Write(Be((int)Crc(head.Concat(data))), 0, 4);
        }

        private static uint Crc(IEnumerable<byte> bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string file;
        private static bool dirty;

        private static Dictionary<string, object> Values { get { if (values == null) Load(); return values; } }

        /// <summary>Reads the save file of the current persistentDataPath.</summary>
        internal static void Load()
        {
            values = new Dictionary<string, object>();
            // The prefs live in a text file under persistentDataPath, unlike Unity, which keeps
            // them in a platform store such as the Windows registry or a macOS plist.
            file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            dirty = false;
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
            }
        }

        public static void Save()
        {
            if (!dirty) return;
            dirty = false;
            File.WriteAllLines(file, values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        private static void Set(string key, object value) { Values[key] = value; dirty = true; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; }
    }
}
