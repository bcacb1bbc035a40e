// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (outside code, not rebuilt):
// lookups through the owning GameObject, enabled with OnEnable/OnDisable, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attached;

        public GameObject gameObject => attached;
        public Transform transform => attached?.transform;

        public T GetComponent<T>() => attached.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => attached.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        internal bool awoken;
        internal bool isOn;
        internal bool started;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (attached != null) GameObject.WakeOne(attached);
            }
        }

        public bool isActiveAndEnabled => isOn;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || attached == null || !attached.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            EngineLoop.StartRoutine(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray())
                if (c.routine == routine) c.Stop();
        }

        /// <summary>
        /// This is internal here, while Unity's MonoBehaviour.StopAllCoroutines is public, so
        /// outside code can't call it.
        /// </summary>
        internal void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
    }

    // Finds and calls Unity's message methods (Awake, Start, Update...) by name, any access level.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return cache[key] = m;
        }

        internal static bool Has(Behaviour b, string name) => b is MonoBehaviour && Find(b.GetType(), name, 0) != null;

        internal static void Send(Behaviour b, string name, params object[] args)
        {
            if (!(b is MonoBehaviour mb)) return;
            var m = Find(b.GetType(), name, args?.Length ?? 0);
            if (m == null) return;
            var r = Call(b, m, args != null && args.Length > 0 ? args : null);
            // Any message that returns IEnumerator, Update included, is started as a coroutine
            // here; Unity runs only some messages, such as Start, this way and reports an error
            // for an Update coroutine.
            if (r is IEnumerator e && !b.destroyed && b.attached.activeInHierarchy) mb.StartCoroutine(e);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }
    }
}
