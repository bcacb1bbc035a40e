// Stand-in for DOTween (DG.Tweening): tween types, callbacks, eases and the frame runner. Outside code, not rebuilt.
// A tween advances by Time.deltaTime on the engine's frame loop, first on the frame after it was made:
// OnStart when its delay is over, OnUpdate each step, then the end value and OnComplete. Kill stops it.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    /// <summary>
    /// Only these eases exist here. DOTween's Ease enum has many more, such as InSine, OutElastic
    /// and InOutBack.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutBack, OutBounce }

    public enum PathType { Linear, CatmullRom }

    /// <summary>
    /// DOTween also has TopDown2D and Sidescroller2D path modes.
    /// </summary>
    public enum PathMode { Ignore, Full3D }

    /// <summary>
    /// DOTween also has WorldAxisAdd and LocalAxisAdd rotate modes.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease easeType = Ease.OutQuad;
        internal EaseFunction customEase;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal bool active = true;
        internal readonly int createdFrame = Time.frameCount;
        private bool _started;
        private float _elapsed;
        // Called when the tween starts: reads the start value and returns the setter for a 0..1 position.
        private readonly Func<Action<float>> _startup;
        private Action<float> _apply;

        internal Tween(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            _startup = startup;
            DOTweenComponent.Add(this);
        }

        private bool TargetGone
        {
            get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; }
        }

        private void Begin()
        {
            _started = true;
            _apply = _startup();
            if (onStart != null) onStart();
        }

        internal void Step(float deltaTime)
        {
            if (!active) return;
            if (TargetGone) { active = false; return; }
            _elapsed += deltaTime;
            if (_elapsed < delay) return;
            if (!_started) Begin();
            float time = _elapsed - delay;
            bool done = time >= duration;
            _apply(done ? 1f : Eased(time));
            if (onUpdate != null) onUpdate();
            if (done) Finish();
        }

        internal void Complete()
        {
            if (!active) return;
            if (TargetGone) { active = false; return; }
            if (!_started) Begin();
            _apply(1f);
            if (onUpdate != null) onUpdate();
            Finish();
        }

        private void Finish()
        {
            active = false;
            if (onComplete != null) onComplete();
        }

        private float Eased(float time)
        {
            if (customEase != null) return customEase(time, duration, 1.70158f, 0f);
            return EaseManager.Evaluate(easeType, time / duration);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }

    /// <summary>
    /// Holds no child tweens, and a single startup curve drives it. A DOTween Sequence instead
    /// plays the tweens appended or inserted into it.
    /// </summary>
    public sealed class Sequence : Tween
    {
        internal Sequence(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }

    internal static class EaseManager
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case Ease.OutBounce: return Bounce(t);
                default: return -t * (t - 2f);
            }
        }

        private static float Bounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Keeps no start, end or change value and no getter or setter fields, all of which DOTween's
    /// TweenerCore exposes.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }

    /// <summary>Hidden runner whose Update advances every tween by Time.deltaTime.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_Runner;
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTweenComponent()
        {
            EngineLoop.Resetting += () => { s_Tweens.Clear(); s_Runner = null; };
        }

        internal static void Add(Tween tween)
        {
            if (s_Runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(tween);
        }

        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (var tween in s_Tweens.ToArray())
            {
                if (!tween.active || !ReferenceEquals(tween.target, target)) continue;
                count++;
                if (complete) tween.Complete();
                tween.active = false;
            }
            return count;
        }

        // A tween made during this frame waits for the next one.
        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (var tween in s_Tweens.ToArray())
            {
                if (tween.createdFrame >= Time.frameCount) continue;
                try { tween.Step(dt); }
                catch (Exception e) { tween.active = false; Debug.LogException(e); }
            }
            s_Tweens.RemoveAll(t => !t.active);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    /// <summary>
    /// These option structs are empty here. In DOTween, FloatOptions and VectorOptions carry fields
    /// such as snapping.
    /// </summary>
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path { }
}
