// Stand-in for UnityEngine's device classes (outside code, not rebuilt): Screen, SystemInfo,
// Input with Gyroscope, GUIUtility, ScreenCapture, SleepTimeout. Values are settings a test may change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        static Rect? safe;
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;
        public static int sleepTimeout { get; set; } = -2;
        public static Rect safeArea { get => safe ?? new Rect(0, 0, width, height); set => safe = value; }

        internal static void ResetState()
        {
            width = 1080;
            height = 1920;
            safe = null;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
    }

    public sealed class Gyroscope
    {
        internal Gyroscope() { }
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
        static Gyroscope gyroValue = new Gyroscope();
        const int Mouse0 = 323;

        public static Gyroscope gyro => gyroValue;
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetMouseButtonDown(int button) => down.Contains((KeyCode)(Mouse0 + button));

        // Stand-in input: the key goes down on the next frame
        // and up on the one after.
        public static void PressKey(KeyCode key)
        {
            queued.Add((key, true));
            queued.Add((key, false));
        }

        // Called by EngineLoop at the start of a frame: one queued change of each key takes effect.
        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            var seen = new HashSet<KeyCode>();
            foreach (var q in queued.ToArray())
            {
                if (!seen.Add(q.key)) continue;
                queued.Remove(q);
                if (q.press) { down.Add(q.key); held.Add(q.key); }
                else { up.Add(q.key); held.Remove(q.key); }
            }
        }

        internal static void ResetState()
        {
            held.Clear(); down.Clear(); up.Clear(); queued.Clear();
            gyroValue = new Gyroscope();
            SystemInfo.supportsGyroscope = false;
            mousePosition = default;
            touchCount = 0;
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class ScreenCapture
    {
        // Stand-in record: the file names asked for; no picture is taken.
        public static readonly List<string> Captured = new List<string>();
        public static void CaptureScreenshot(string filename) => Captured.Add(filename);
    }
}
