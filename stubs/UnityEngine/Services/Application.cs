// Stand-in for UnityEngine's Application (outside code, not rebuilt): a writable
// persistentDataPath, platform and reachability settings, log events, OpenURL recorded, Quit, and
// the messages a phone sends when the app goes to the background.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        static string persistentPath;
        static readonly object logLock = new object();

        // Setting: env var UNITY_PERSISTENT_DATA_PATH, else a folder under the system temp dir.
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "UnityStandInPersistentData");
                    Directory.CreateDirectory(p);
                    persistentPath = p.Replace('\\', '/').TrimEnd('/');
                }
                return persistentPath;
            }
        }

        // Stand-in settings (read-only in Unity): the device the client believes it runs on.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        // Stand-in records: what OpenURL was asked to open, and whether Quit was called.
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }

        public static event LogCallback logMessageReceived;

        public static void OpenURL(string url) => OpenedUrls.Add(url);

        public static void Quit()
        {
            QuitRequested = true;
            EngineLoop.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // Stand-in only: what the player leaving the app does on a phone, focus lost, then paused.
        public static void GoToBackground()
        {
            EngineLoop.SendToAll("OnApplicationFocus", false);
            EngineLoop.SendToAll("OnApplicationPause", true);
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            lock (logLock)
            {
                var w = type == LogType.Log ? Console.Out : Console.Error;
                w.WriteLine((type == LogType.Log ? "" : type + ": ") + condition);
            }
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ResetState()
        {
            persistentPath = null;
            OpenedUrls.Clear();
            QuitRequested = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
