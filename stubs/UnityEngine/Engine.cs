// Stand-in for the Unity engine: Time, Debug, Application, Screen, SystemInfo, PlayerPrefs and the
// entry point through which a host drives the engine (EngineHost).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    // The client reads its arguments with Environment.GetCommandLineArgs(), as under the engine, so
    // the host is started with the client's command line.
    public static class EngineHost
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // What a scene holds: the action builds the scene's objects when the scene is loaded.
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            Scheduler.LoadLevel(name, false);
            Scheduler.RunLevelLoads();
        }

        public static void RunFrame()
        {
            Scheduler.RunFrame();
            Input.EndFrame();
        }

        // The scripts see a key go down (or up) in the next frame, and held until it is released.
        public static void PressKey(KeyCode key)
        {
            Input.SetKey(key, true);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.SetKey(key, false);
        }

        public static bool QuitRequested { get; internal set; }

        // The folder Resources.Load reads; by default UNITY_RESOURCES or the first 001_Gui/Resources
        // (or Resources) found walking up from the program's folder.
        public static string ResourcesPath
        {
            get { return Resources.Root; }
            set { Resources.Root = value; }
        }

        internal static void BuildScene(string name)
        {
            if (scenes.TryGetValue(name, out Action build))
            {
                build();
            }
            else
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            }
        }
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// smoothDeltaTime is just deltaTime in this stub, unlike Unity, which smooths it over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            deltaTime = frameCount == 0 ? 0.02f : (float)Math.Min(now - lastFrame, 1.0 / 3.0) * timeScale;
            lastFrame = now;
            time += deltaTime;
            frameCount++;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always false in this stub, unlike Unity, where it is true in the editor and in
            // development builds.
            get { return false; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string unityVersion { get { return "5.6.0f1"; } }
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name)
        {
            Scheduler.LoadLevel(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Scheduler.LoadLevel(name, true);
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL here; Unity opens it in the system browser.
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
        }

        public static void ExternalEval(string script)
        {
            Debug.Log("Application.ExternalEval: " + script);
        }

        public static void Quit()
        {
            // Only raises QuitRequested for the host to act on; Unity closes the player itself.
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here, unlike Unity's, which follow the real window; setting fullScreen here
        /// changes nothing.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static bool fullScreen { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values here; Unity reports the real graphics device and its memory.
        /// </summary>
        public static string graphicsDeviceName { get { return "none"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }

    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error)
            : base(error)
        {
        }
    }

    // Values live in memory and in a file beside the program (or at UNITY_PLAYERPREFS).
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
                    ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Every Set writes the whole file at once here, whereas Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
            }
            try
            {
                File.WriteAllLines(FilePath, lines);
            }
            catch (IOException e)
            {
                throw new PlayerPrefsException(e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new PlayerPrefsException(e.Message);
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static int GetInt(string key) { return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0; }
    }
}
