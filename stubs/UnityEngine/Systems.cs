// A plain stand-in for the Unity engine: time, input, logging, application, screen, quality,
// resources, scenes, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// This is always 0.02 s times timeScale, whereas Unity reports the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouse;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0 || mouse;
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
        /// <summary>
        /// This is always zero, unlike Unity, which reports the pointer's screen position.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, Minus = 45,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F12 = 293
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("WARNING: " + message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("EXCEPTION: " + exception);
    }

    public static class Application
    {
        /// <summary>The saves' folder: PROGRAM_DATA, else Data in the working directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "Data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Engine.QuitRequested = true;
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        private static readonly Resolution[] list =
        {
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
        };

        public static Resolution currentResolution { get; private set; } = list[0];
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// These three modes are fixed here, while Unity lists the display's real modes.
        /// SetResolution also always records 60 Hz.
        /// </summary>
        public static Resolution[] resolutions => list.ToArray();

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = 60 };
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            currentResolution = list[0];
            fullScreen = true;
        }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type) => assets.FirstOrDefault(a => a.path == path && type.IsInstanceOfType(a.asset)).asset;

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type systemTypeInstance) =>
            assets.Where(a => (a.path == path || a.path.StartsWith(path + "/")) && systemTypeInstance.IsInstanceOfType(a.asset))
                .Select(a => a.asset).ToArray();
    }

    public struct Scene
    {
        internal readonly int handle;

        internal Scene(int handle) { this.handle = handle; }

        /// <summary>
        /// Any scene other than the active one gives -1 here, while Unity gives each loaded scene
        /// its own build index.
        /// </summary>
        public int buildIndex => handle == Engine.activeHandle ? Engine.activeIndex : -1;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int index;
        internal bool loaded;

        public float progress { get; internal set; }
        public bool isDone => loaded;

        internal IEnumerator<object> Run()
        {
            while (progress < 0.9f)
            {
                progress += 0.3f;
                yield return null;
            }
            progress = 1;
            SceneManagement.SceneManager.LoadScene(index);
            loaded = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
        public MultilineAttribute() { }
        public MultilineAttribute(int lines) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        /// <summary>Progress rises over a few frames, then the same load.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { index = sceneBuildIndex };
            Engine.RunAsync(op.Run());
            return op;
        }

        public static Scene GetActiveScene() => new Scene(Engine.activeHandle);

        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.sceneHandle = scene.handle;
    }
}
