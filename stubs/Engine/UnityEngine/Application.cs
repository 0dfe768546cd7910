// Stands in for Unity's UnityEngine.Application: paths, language and platform as settings, Quit (ends EngineLoop.Run),
// OpenURL (opens nothing) and the log callback.
// Settings: dataPath = env GAME_DATA_PATH or the checkout's assets/ (found above AppContext.BaseDirectory or the current folder by Program.sln);
// persistentDataPath = env GAME_PERSISTENT_PATH or <temp>/engine-persistent; systemLanguage = env GAME_LANGUAGE or English.
// Each property's setter overrides; EngineLoop.Reset returns them to env/default.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string data, persistent;
        static SystemLanguage? language;
        static LogCallback callback;

        /// <summary>
        /// These settings can be set here, but in Unity platform, internetReachability, dataPath,
        /// persistentDataPath and systemLanguage are read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath
        {
            get => data ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? FindAssets();
            set => data = value;
        }

        public static string persistentDataPath
        {
            get
            {
                persistent ??= Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH") ?? Path.Combine(Path.GetTempPath(), "engine-persistent");
                Directory.CreateDirectory(persistent);
                return persistent;
            }
            set => persistent = value;
        }

        public static SystemLanguage systemLanguage
        {
            get => language ??= Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
            set => language = value;
        }

        static string FindAssets()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "Program.sln")))
                    {
                        return Path.Combine(d.FullName, "assets");
                    }
                }
            }
            return Path.Combine(AppContext.BaseDirectory, "assets");
        }

        public static void Quit()
        {
            EngineLoop.quit = true;
        }

        public static void OpenURL(string url)
        {
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            callback = handler;
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Log)
            {
                Console.Out.WriteLine(message);
            }
            else
            {
                Console.Error.WriteLine(type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            }
            callback?.Invoke(message, stackTrace, type);
        }

        internal static void Reset()
        {
            data = persistent = null;
            language = null;
            callback = null;
            platform = RuntimePlatform.LinuxPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
        }
    }
}
