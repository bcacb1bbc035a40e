// Stand-in for UnityEngine.SceneManagement (outside code, not rebuilt): loading a scene drops what
// DontDestroyOnLoad did not keep, then makes the scene's root objects from SceneTable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }

        public override bool Equals(object obj) => obj is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static class SceneManager
    {
        // Stand-in setting: each scene's root objects, by scene name: the object's name and its
        // components, added in order (Awake at once, Start on the next frame).
        public static readonly Dictionary<string, (string name, Type[] components)[]> SceneTable
            = new Dictionary<string, (string name, Type[] components)[]>();

        // Stand-in setting: scene names in build order, for loads by index.
        public static readonly List<string> BuildScenes = new List<string>();

        static Scene active;
        static int handles;
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;

        static string NameOf(int index)
        {
            var names = BuildScenes.Count > 0 ? BuildScenes : SceneTable.Keys.ToList();
            if (index < 0 || index >= names.Count) throw new ArgumentException("Scene with build index " + index + " is not in the build list (SceneManager.BuildScenes).");
            return names[index];
        }

        // Like Unity, the load takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Queue(NameOf(sceneBuildIndex), new AsyncOperation());
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName, new AsyncOperation());

        static AsyncOperation Queue(string sceneName, AsyncOperation op)
        {
            if (!SceneTable.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in SceneManager.SceneTable.");
                return null;
            }
            op.SetProgress(0.9f);
            pending.Add((sceneName, op));
            return op;
        }

        // Called by EngineLoop at the end of a frame.
        internal static void ProcessPending()
        {
            for (int pass = 0; pass < 10 && pending.Count > 0; pass++)
            {
                var batch = pending.ToArray();
                pending.Clear();
                foreach (var (name, op) in batch)
                {
                    Load(name);
                    op.Complete();
                }
            }
        }

        static void Load(string sceneName)
        {
            var old = active;
            foreach (var go in EngineLoop.SceneObjects())
                if (go.transform.parentValue == null && !go.keepOnLoad) EngineLoop.DestroyNow(go);
            active = new Scene { handle = ++handles, name = sceneName };
            foreach (var (name, components) in SceneTable[sceneName])
            {
                var go = Blank.Object(name, false);
                foreach (var t in components ?? Type.EmptyTypes) go.AddComponent(t);
            }
            activeSceneChanged?.Invoke(old, active);
        }

        internal static void ResetState()
        {
            active = default;
            pending.Clear();
        }
    }
}
