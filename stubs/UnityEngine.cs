// Stand-in for the game engine's scripting API (namespace UnityEngine), not the engine: only the
// members the scripts call. There is no renderer, physics, sound device or phone: objects keep
// names, positions and state, and what would reach a device is said on standard output. Host.cs
// plays the player's part around it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#pragma warning disable CS0660, CS0661 // == compares as the engine does, Equals stays by reference

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;
        internal Func<Object> source; // the code that builds a prefab anew

        static bool Dead(Object o) => (object)o == null || o.destroyed;

        // A destroyed object equals null and converts to false.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override string ToString() => Dead(this) ? "null" : name;

        public static Object Instantiate(Object original) => Host.Instantiate(original);
        public static void Destroy(Object obj)
        {
            // A component passed here is only flagged as destroyed and stays in its object's list,
            // so GetComponent still returns it, comparing equal to null. Unity removes the
            // component after the frame.
            if (obj is GameObject go) Host.destroying.Add(go);
            else obj.destroyed = true; // an asset such as a texture
        }
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        public static Object FindObjectOfType(Type type) =>
            Host.Live().SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag { get; set; }
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (!Host.prefab)
                Host.objects.Add(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (Host.waking != null)
                Host.waking.Add(component);
            else if (!Host.prefab)
                Host.Wake(component);
            return component;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Host.Activate(this, value);
        }

        /// <summary>
        /// Only an exact name matches. Unity also treats a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.Live().FirstOrDefault(go => go.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(go => go.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool woke, on, started;
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    // No rotation or scale: a position is the parent's position plus the local one.
    public sealed class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        /// <summary>
        /// Stored but never applied: position ignores it. In Unity, a parent's scale also scales
        /// the child's offset.
        /// </summary>
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // A new parent keeps the world position, as in the engine.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var kept = position;
                parentTransform = value;
                position = kept;
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped and the struct holds no values. Unity's Rect keeps its
        /// position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Since NextDouble is below 1, max is never returned. Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        // Scaled time: it stands still while timeScale is 0.
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { Escape, Home, UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        internal static KeyCode? down, up;
        public static bool GetKeyDown(KeyCode key) => down == key;
        public static bool GetKeyUp(KeyCode key) => up == key;
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string loadedLevelName { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath { get; internal set; }
        public static void LoadLevel(int index) => Host.loading = index;
        public static void LoadLevel(string name) => Host.loading = Host.scenes.First(scene => scene.Value.name == name).Key;
        public static void Quit() => Host.quit = true;
    }

    // Kept in a file under persistentDataPath, so the values survive a restart of the program.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs");

        static Dictionary<string, int> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.Load(path);
    }

    // The engine's log goes to standard error, as a phone's goes to its system log.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class AudioClip : Object { }

    // No sound device: the source says what it plays and at which volume.
    public class AudioSource : Component
    {
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public AudioClip clip { get; set; }
        /// <summary>
        /// Stays true after Play until Stop, because clips have no length. In Unity it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Say(clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => Say(clip);
        void Say(AudioClip played) => Console.WriteLine($"sound: {gameObject.name} plays {played?.name} at volume {volume}");
    }

    public static class Screen
    {
        public static int width => 640;
        public static int height => 1136;
    }

    public class Camera : Component
    {
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// withChildren is ignored, and this stub never stops the system. Unity also plays the
        /// child systems.
        /// </summary>
        public void Play(bool withChildren) => isPlaying = true;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels; // three bytes a pixel

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, new byte[width * height * 3]) { }

        internal Texture2D(int width, int height, byte[] pixels)
        {
            this.width = width;
            this.height = height;
            this.pixels = pixels;
        }

        // No renderer: the frame that is read is blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) => Array.Clear(pixels);

        public byte[] EncodeToPNG()
        {
            using var png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    // Reads a file path or a file:// address.
    public class WWW : IDisposable
    {
        readonly string url;
        public WWW(string url) => this.url = url;
        public void Dispose() { } // nothing native is held

        public Texture2D texture
        {
            get
            {
                var image = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(url.Replace("file://", "")), StbImageSharp.ColorComponents.RedGreenBlue);
                return new Texture2D(image.Width, image.Height, image.Data);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    // No Android device: the activity says which method it was asked to run, with its arguments.
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) => Console.WriteLine($"android: {methodName}({string.Join(", ", args)})");
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        /// <summary>
        /// Returns a new T whatever the field name is. Unity reads the named static field of the
        /// Java class.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : new() => new T();
    }
}
