// Stand-in for Unity's value types and static helpers (Vector2/3, Quaternion as Euler angles, Color, Rect,
// Mathf, Random, Debug, Time in game time, Application) with the plain arithmetic the game uses.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        /// <summary>Spherical interpolation: the direction turns from a to b while the length moves linearly.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            float la = a.magnitude, lb = b.magnitude;
            if (la < 1e-6f || lb < 1e-6f) return Lerp(a, b, t);
            Vector3 na = a * (1 / la), nb = b * (1 / lb);
            float dot = Math.Max(-1f, Math.Min(1f, na.x * nb.x + na.y * nb.y + na.z * nb.z));
            float theta = (float)Math.Acos(dot);
            if (theta < 1e-4f) return Lerp(a, b, t);
            float s = (float)Math.Sin(theta);
            Vector3 dir = na * (float)(Math.Sin((1 - t) * theta) / s) + nb * (float)(Math.Sin(t * theta) / s);
            return dir * (la + (lb - la) * t);
        }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// <summary>A rotation kept as its Euler angles, which is all the game reads or writes.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble is below 1, so max is never returned here, unlike Unity, whose float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages are dropped unless GAME_LOG is set, and then go to standard error, unlike
        /// Unity, which always logs to its console.
        /// </summary>
        public static bool quiet = Environment.GetEnvironmentVariable("GAME_LOG") == null;
        public static void Log(object message) { if (!quiet) Console.Error.WriteLine(message); }
    }

    public static class Time
    {
        internal static double timeDouble;
        public static float time { get { return (float)timeDouble; } }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt) { deltaTime = dt; timeDouble += dt; frameCount++; }
        internal static void Reset() { timeDouble = 0; deltaTime = 0; frameCount = 0; }
    }

    public enum RuntimePlatform { Android }

    /// <summary>The languages the game names, with the engine's numbers (a button passes the number).</summary>
    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Japanese = 21, Korean = 22, Portuguese = 27, Russian = 29,
        Spanish = 33, ChineseSimplified = 39, ChineseTraditional = 40
    }

    public static class Application
    {
        /// <summary>The save folder: PERSISTENT_DATA_PATH, or a "save" folder beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The game runs inside the phone stand-in (Android.cs).</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>The addresses the game asked to open, in order (no browser here).</summary>
        public static readonly System.Collections.Generic.List<string> openedURLs = new System.Collections.Generic.List<string>();
        public static bool quitRequested;

        public static void OpenURL(string url) { openedURLs.Add(url); }
        /// <summary>
        /// This only sets quitRequested, unlike Unity, whose Quit closes the running player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }
}
