// Stand-in for the game engine's maths, time, input, screen, storage, sound, animation and Android
// bridge (UnityEngine). No device here: sounds and URLs are printed, the screenshot is a blank image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 up => new Vector2(0f, 1f);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Atan(float f) => (float)Math.Atan(f);
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        // Max exclusive.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => timeScale / 60f;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
    }

    // Kept in memory and, when the player names a data folder, in a file there, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void Open(string folder)
        {
            values.Clear();
            file = folder == null ? null : Path.Combine(folder, "prefs.txt");
            if (file != null && File.Exists(file))
                foreach (var line in File.ReadAllLines(file))
                    values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
        }

        static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // This machine has no network; tests may set it.
        public static NetworkReachability internetReachability { get; set; }
        public static bool isEditor => false;
        public static string persistentDataPath { get; internal set; }
        // Loads at the end of the frame.
        public static void LoadLevel(string name) => Host.pendingLoad = name;
        public static void OpenURL(string url) => Debug.Log("open URL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AudioClip { }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound " + gameObject.name);
        public void Play() => Debug.Log("sound " + gameObject.name);
    }

    public class Animator : Component
    {
        public bool enabled = true;
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetInteger(string name, int value) => ints[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public static class ScreenCapture
    {
        // No renderer: a blank 1x1 image stands for the capture.
        public static void CaptureScreenshot(string filename) =>
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename),
                Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
    }

    // Each Java object records the calls made on it; a call that returns a Java object returns a
    // recorded one; startActivity prints what it is handed.
    public class AndroidJavaObject
    {
        readonly string what;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { what = className; }

        static string Describe(string method, object[] args) => method + "(" + string.Join(", ", args) + ")";

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(Describe(methodName, args));
            return (T)(object)new AndroidJavaObject(what + "." + Describe(methodName, args));
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(Describe(methodName, args));
            if (methodName == "startActivity") Debug.Log("start activity " + args[0]);
        }

        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(what + "." + Describe(methodName, args));

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(string) ? (T)(object)fieldName : (T)(object)new AndroidJavaObject(what + "." + fieldName);

        public override string ToString() => calls.Count == 0 ? what : what + " {" + string.Join(", ", calls) + "}";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
