// Stand-in for DOTween (DG.Tweening): DOTween.To, the shortcut extensions (DOMove, DOScale, DOFade, ...),
// the UI/Sprite module shortcuts, and the settings/control extensions. Outside code, not rebuilt.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class Lerp
    {
        internal static float F(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector2 V2(Vector2 a, Vector2 b, float t) { return new Vector2(F(a.x, b.x, t), F(a.y, b.y, t)); }
        internal static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(F(a.x, b.x, t), F(a.y, b.y, t), F(a.z, b.z, t)); }
        internal static Color C(Color a, Color b, float t) { return new Color(F(a.r, b.r, t), F(a.g, b.g, t), F(a.b, b.b, t), F(a.a, b.a, t)); }

        internal static TweenerCore<float, float, FloatOptions> Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, duration, () => { float s = get(); return t => set(t >= 1f ? end : F(s, end, t)); });
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> Vec2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration, () => { var s = get(); return t => set(t >= 1f ? end : V2(s, end, t)); });
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vec3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () => { var s = get(); return t => set(t >= 1f ? end : V3(s, end, t)); });
        }

        internal static TweenerCore<Color, Color, ColorOptions> Col(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, duration, () => { var s = get(); return t => set(t >= 1f ? end : C(s, end, t)); });
        }

        // Path through the start point and the waypoints; CatmullRom is a smooth curve through them.
        internal static Vector3 OnPath(Vector3[] p, PathType type, float t)
        {
            int segs = p.Length - 1;
            if (segs < 1) return p[0];
            // Time is split evenly between segments, so the speed changes with each segment's
            // length. DOTween instead moves at a constant speed over the measured length of the
            // whole path.
            float f = Mathf.Clamp01(t) * segs;
            int i = Math.Min((int)f, segs - 1);
            float u = f - i;
            if (type == PathType.Linear) return V3(p[i], p[i + 1], u);
            Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, segs)];
            float u2 = u * u, u3 = u2 * u;
            return new Vector3(Cr(p0.x, p1.x, p2.x, p3.x, u, u2, u3), Cr(p0.y, p1.y, p2.y, p3.y, u, u2, u3), Cr(p0.z, p1.z, p2.z, p3.z, u, u2, u3));
        }

        private static float Cr(float a, float b, float c, float d, float u, float u2, float u3)
        {
            return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * u2 + (3f * b - a - 3f * c + d) * u3);
        }

        internal static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration, PathType pathType)
        {
            return new TweenerCore<Vector3, Path, PathOptions>(target, duration, () =>
            {
                var pts = new Vector3[path.Length + 1];
                pts[0] = get();
                Array.Copy(path, 0, pts, 1, path.Length);
                return t => set(t >= 1f ? pts[pts.Length - 1] : OnPath(pts, pathType, t));
            });
        }

        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                Quaternion sq = local ? target.localRotation : target.rotation, eq = Quaternion.Euler(endValue);
                Vector3 se = local ? target.localEulerAngles : target.eulerAngles;
                Action<Quaternion> set = q => { if (local) target.localRotation = q; else target.rotation = q; };
                if (mode == RotateMode.FastBeyond360) return t => set(t >= 1f ? eq : Quaternion.Euler(V3(se, endValue, t)));
                return t => set(t >= 1f ? eq : Quaternion.Slerp(sq, eq, t));
            });
        }
    }

    /// <summary>
    /// Only two To overloads exist here. DOTween's static class also offers Sequence(), Init,
    /// KillAll and many more To overloads.
    /// </summary>
    public static class DOTween
    {
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int, int, NoOptions>(null, duration, () =>
            {
                int s = getter();
                return t => setter(t >= 1f ? endValue : (int)Math.Round(s + (endValue - s) * (double)t));
            });
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Lerp.Float(null, () => getter(), v => setter(v), endValue, duration);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here, as it is in every shortcut below that takes it. In DOTween,
        /// true rounds each tweened value to a whole number.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Lerp.Vec3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Lerp.Vec3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float s = target.localPosition.y;
                return t => { var p = target.localPosition; p.y = t >= 1f ? endValue : Lerp.F(s, endValue, t); target.localPosition = p; };
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp.Vec3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Lerp.Rotate(target, false, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Lerp.Rotate(target, true, endValue, duration, mode);
        }

        /// <summary>
        /// pathMode, resolution and gizmoColor are ignored here. In DOTween they set how the target
        /// orients along the path, how finely a curved path is sampled, and the colour of the path
        /// gizmo in the editor.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Lerp.PathTween(target, () => target.position, v => target.position = v, path, duration, pathType);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Lerp.PathTween(target, () => target.localPosition, v => target.localPosition = v, path, duration, pathType);
        }

        // Moves to endValue while hopping numJumps times, jumpPower high.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return new Sequence(target, duration, () =>
            {
                var s = target.localPosition;
                int jumps = Math.Max(numJumps, 1);
                return t =>
                {
                    if (t >= 1f) { target.localPosition = endValue; return; }
                    float f = t * jumps;
                    f -= (float)Math.Floor(f);
                    var p = Lerp.V3(s, endValue, t);
                    p.y += jumpPower * 4f * f * (1f - f);
                    target.localPosition = p;
                };
            });
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, string property, float duration)
        {
            return Lerp.Col(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, duration, () =>
            {
                float s = target.color.a;
                return t => { var c = target.color; c.a = t >= 1f ? endValue : Lerp.F(s, endValue, t); target.color = c; };
            });
        }

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Lerp.Float(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOOffset(this Material target, Vector2 endValue, float duration)
        {
            return Lerp.Vec2(target, () => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenComponent.KillTarget(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            return Lerp.Float(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(target, duration, () =>
            {
                float s = target.anchoredPosition.x;
                return t => { var p = target.anchoredPosition; p.x = t >= 1f ? endValue : Lerp.F(s, endValue, t); target.anchoredPosition = p; };
            });
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Lerp.Float(target, () => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Lerp.Col(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }

    /// <summary>
    /// Only these settings exist here. DOTween also offers SetLoops, SetUpdate, SetTarget,
    /// SetRelative and others.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            // Ease.Unset gives a fixed OutQuad here. DOTween uses its configurable default ease
            // type, which is OutQuad unless it is changed.
            t.easeType = ease == Ease.Unset ? Ease.OutQuad : ease;
            t.customEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.customEase = customEase;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.delay = delay;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete();
            t.active = false;
        }

        public static void Complete(this Tween t)
        {
            if (t != null) t.Complete();
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }
    }
}
