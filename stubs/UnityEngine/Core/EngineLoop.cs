// Stand-in for Unity's player loop (outside code, not rebuilt): the frame loop that a start
// program or a test drives, with Start/Update/LateUpdate, coroutines, Invoke and end-of-frame Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Seconds a frame advances Time.time/deltaTime.
        public static float FrameTime = 1f / 30f;

        static List<GameObject> objects = new List<GameObject>();
        static List<Behaviour> behaviours = new List<Behaviour>();
        static List<Coroutine> running = new List<Coroutine>();
        static List<AsyncOperation> operations = new List<AsyncOperation>();
        static List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static List<Object> destroyQueue = new List<Object>();
        static List<(Object obj, float at)> destroyLater = new List<(Object, float)>();
        static readonly Stopwatch frameWatch = new Stopwatch();
        internal static int ioInFlight;
        // Work begun before a Reset does not count after it (a ping or download may still end on its own thread).
        static int ioGeneration;
        static readonly object ioLock = new object();

        internal static int BeginIo() { lock (ioLock) { ioInFlight++; return ioGeneration; } }

        internal static void EndIo(int generation) { lock (ioLock) if (generation == ioGeneration) ioInFlight--; }

        // One frame: Start for new behaviours, Update, Invoke timers, coroutines, LateUpdate,
        // end-of-frame coroutines, scene loads, then what was destroyed goes.
        public static void Frame()
        {
            frameWatch.Restart();
            // Time moves by the fixed FrameTime each frame, not by real elapsed time as in Unity's
            // player; a frame waits out its length only while network work is in flight.
            Time.Advance(FrameTime);
            Input.NextFrame();
            foreach (var op in operations.ToArray())
                if (op.isDone || op.Poll()) { operations.Remove(op); op.Complete(); }
            // No FixedUpdate or physics step runs in a frame, unlike Unity's player loop.
            RunStarts();
            // Behaviours get Update in the order they were first awoken; there is no script
            // execution order as in Unity.
            foreach (var b in behaviours.ToArray())
                if (b.isOn && b.started && !b.destroyed) Messages.Send(b, "Update");
            RunInvokes();
            StepCoroutines(false);
            foreach (var b in behaviours.ToArray())
                if (b.isOn && b.started && !b.destroyed) Messages.Send(b, "LateUpdate");
            foreach (var b in behaviours.ToArray())
                if (b.isOn && !b.destroyed && Messages.Has(b, "OnPostRender") && b.attached.Find(typeof(Camera)) != null) Messages.Send(b, "OnPostRender");
            StepCoroutines(true);
            SceneManagement.SceneManager.ProcessPending();
            // Destroyed objects go only after the end-of-frame coroutines have run; Unity finishes
            // them before rendering, so before WaitForEndOfFrame resumes.
            ProcessDestroys();
            // While network work is in flight, frames keep to real time so time-outs mean real seconds.
            if (Volatile.Read(ref ioInFlight) > 0)
            {
                int left = (int)(FrameTime * 1000f - frameWatch.ElapsedMilliseconds);
                if (left > 0) Thread.Sleep(left);
            }
        }

        // Frames until done() is true; returns done().
        public static bool RunUntil(Func<bool> done, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Frame();
            return done();
        }

        // Drops every object, scene, coroutine, timer, Time and PlayerPrefs in memory (for tests).
        public static void Reset()
        {
            // As at quit: live behaviours get OnDisable/OnDestroy, so static events let go of them.
            foreach (var b in behaviours.ToArray()) Finish(b);
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            behaviours = new List<Behaviour>();
            foreach (var c in running) c.done = true;
            running = new List<Coroutine>();
            operations = new List<AsyncOperation>();
            invokes = new List<(MonoBehaviour, string, float, float)>();
            destroyQueue = new List<Object>();
            destroyLater = new List<(Object, float)>();
            FrameTime = 1f / 30f;
            lock (ioLock) { ioInFlight = 0; ioGeneration++; }
            Time.ResetState();
            PlayerPrefs.ResetState();
            Application.ResetState();
            Resources.ResetState();
            Input.ResetState();
            Screen.ResetState();
            Camera.ResetState();
            SceneManagement.SceneManager.ResetState();
            EventSystems.EventSystem.current = null;
            Resetting?.Invoke();
        }

        // Raised by Reset, so stand-ins with their own state (plug-ins) can drop it too.
        public static event Action Resetting;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && o.inScene).ToArray();

        internal static void Awoken(Behaviour b) => behaviours.Add(b);

        internal static void Track(AsyncOperation op) => operations.Add(op);

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = behaviours.Where(b => b.isOn && !b.started && !b.destroyed).ToArray();
                if (due.Length == 0) return;
                foreach (var b in due)
                {
                    if (b.started || !b.isOn || b.destroyed) continue;
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }
        }

        // Coroutines ---------------------------------------------------------------------------

        internal static void StartRoutine(Coroutine c)
        {
            running.Add(c);
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.Stop();
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.attached.activeInHierarchy)) c.Stop();
                if (c.done) { running.Remove(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
                if (c.done) running.Remove(c);
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            var w = c.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.yieldFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine co: return co.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // Invoke ---------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add((owner, method, Time.time + time, repeat));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time) continue;
                int i = invokes.IndexOf(inv);
                if (i < 0) continue;
                if (inv.repeat > 0f && !inv.owner.destroyed) invokes[i] = (inv.owner, inv.method, inv.due + inv.repeat, inv.repeat);
                else invokes.RemoveAt(i);
                if (inv.owner.destroyed) continue;
                var m = Messages.Find(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Messages.Call(inv.owner, m, null);
            }
        }

        // Destroy --------------------------------------------------------------------------------

        internal static void QueueDestroy(Object o)
        {
            if (o.destroyQueued) return;
            o.destroyQueued = true;
            destroyQueue.Add(o);
        }

        internal static void DestroyLater(Object o, float at) => destroyLater.Add((o, at));

        static void ProcessDestroys()
        {
            foreach (var d in destroyLater.ToArray())
                if (d.at <= Time.time) { destroyLater.Remove(d); QueueDestroy(d.obj); }
            for (int pass = 0; pass < 100 && destroyQueue.Count > 0; pass++)
            {
                var batch = destroyQueue;
                destroyQueue = new List<Object>();
                foreach (var o in batch) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go) { DestroyTree(go); return; }
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (o is Component c)
            {
                if (c is Behaviour b) Finish(b);
                c.destroyed = true;
                c.attached?.components.Remove(c);
                return;
            }
            o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            var all = new List<GameObject>();
            void Walk(GameObject g)
            {
                all.Add(g);
                foreach (var ch in g.transform.children.ToArray()) if (!ch.attached.destroyed) Walk(ch.attached);
            }
            Walk(go);
            foreach (var g in all)
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                    if (b.isOn) { b.isOn = false; Messages.Send(b, "OnDisable"); }
            foreach (var g in all)
                foreach (var b in g.components.OfType<Behaviour>().ToArray()) Finish(b);
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            go.transform.parentValue?.children.Remove(go.transform);
        }

        static void Finish(Behaviour b)
        {
            if (b.destroyed) return;
            if (b.isOn) { b.isOn = false; Messages.Send(b, "OnDisable"); }
            if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            if (b.awoken) Messages.Send(b, "OnDestroy");
            b.destroyed = true;
            invokes.RemoveAll(i => i.owner == (object)b);
        }

        // Sent to every live behaviour (focus/pause messages from the start program).
        public static void SendToAll(string message, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.awoken) Messages.Send(b, message, args);
        }
    }
}
