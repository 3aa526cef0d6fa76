// Stand-in for Unity's services (time, log, input, screen, application, saved preferences,
// resources, scene loading), written for this project. The device is this machine's console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s for every frame in this stub, whereas Unity's deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    // The left mouse button and pointer; the host feeds them, the desktop has no touches.
    public static class Input
    {
        static bool held, wasHeld, fedHeld;
        static Vector3 fedPosition;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        /// <summary>
        /// Only button 0 is fed here, so any other button gives false, unlike Unity, which also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;

        // What the mouse does from the next frame on.
        public static void SetMouse(Vector3 position, bool pressed) { fedPosition = position; fedHeld = pressed; }

        internal static void NextFrame()
        {
            wasHeld = held;
            held = fedHeld;
            mousePosition = fedPosition;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever machine runs it; Unity reports the platform it
        /// is actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only writes the URL to the console; Unity's OpenURL hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
    }

    // Kept in a JSON file; Save writes it, and the next start reads it.
    public static class PlayerPrefs
    {
        public static string FilePath = "playerprefs.json";
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
            : new Dictionary<string, JsonElement>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        // Forgets what is in memory, so the file is read again, as at a new start.
        public static void Reload() => values = null;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Files under the Resources folder beside the program, and the prefabs the host registered.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string key = type == typeof(Sprite) ? path + "#sprite" : path;
            if (!cache.TryGetValue(key, out Object loaded))
            {
                loaded = type == typeof(Sprite) ? SpriteOf(Load<Texture2D>(path)) : LoadFile(path) ?? Player.MakePrefab(path);
                if (loaded != null && !(loaded is GameObject)) loaded.name = Path.GetFileName(path);
                cache[key] = loaded;
            }
            return type.IsInstanceOfType(loaded) ? loaded : null;
        }

        static Sprite SpriteOf(Texture2D t) => t == null ? null : Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));

        static Object LoadFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            switch (Path.GetExtension(file ?? "").ToLowerInvariant())
            {
                case ".csv": case ".json": case ".txt": return new TextAsset { text = File.ReadAllText(file) };
                case ".png": return Texture2D.FromPng(File.ReadAllBytes(file));
                // A .wav file gives an AudioClip with no sound data in this stub, where Unity
                // would load the audio itself.
                case ".wav": return new AudioClip();
                default: return null;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string activeScene;
        // Loads at the end of the frame, as Unity does.
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = activeScene };
    }
}
