// Stand-in for UnityEngine's coroutine types (outside code, not rebuilt): Coroutine, the yield
// instructions and AsyncOperation, run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner?.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>
    /// Unity's AsyncOperation also has allowSceneActivation, priority and a completed event; this
    /// stub offers only isDone and progress.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        bool doneValue;
        float progressValue;

        public bool isDone => doneValue;
        public float progress => doneValue ? 1f : progressValue;

        // Polled once a frame by EngineLoop (when tracked) until it reports done.
        internal virtual bool Poll() => true;

        internal void SetProgress(float p) => progressValue = p;

        internal void Complete() => doneValue = true;
    }
}
