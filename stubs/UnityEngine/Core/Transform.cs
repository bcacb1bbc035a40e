// Stand-in for UnityEngine's Transform and RectTransform (outside code, not rebuilt): parent/child
// hierarchy and local/world position, rotation and scale kept in step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        internal void CopyLocal(Transform src)
        {
            localPositionValue = src.localPositionValue;
            localRotationValue = src.localRotationValue;
            localScaleValue = src.localScaleValue;
        }

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }

        public Vector3 position
        {
            get => parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
            set => localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
            set => localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 lossyScale
        {
            // Scales multiply per axis and ignore the parents' rotations. Unity's lossyScale takes
            // rotation into account when a rotated parent has a non-uniform scale.
            get => parentValue == null ? localScaleValue : Mul(parentValue.lossyScale, localScaleValue);
        }

        public Vector3 localEulerAngles { get => ToEuler(localRotationValue); set => localRotationValue = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 eulerAngles { get => ToEuler(rotation); set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localRotationValue * Mul(localScaleValue, p) + localPositionValue;
            return parentValue == null ? q : parentValue.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentValue != null) p = parentValue.InverseTransformPoint(p);
            var q = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
            return new Vector3(Div(q.x, localScaleValue.x), Div(q.y, localScaleValue.y), Div(q.z, localScaleValue.z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotationValue = localRotationValue * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Vector3 worldPosition)
        {
            var f = worldPosition - position;
            float len = (float)Math.Sqrt(f.x * f.x + f.y * f.y + f.z * f.z);
            if (len < 1e-6f) return;
            rotation = LookRotation(f / len, new Vector3(0, 1, 0));
        }

        public Transform parent { get => parentValue; set => SetParent(value, true); }

        internal Transform root
        {
            get
            {
                var t = this;
                while (t.parentValue != null) t = t.parentValue;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays) => SetParent(parent, worldPositionStays, true);

        internal void SetParent(Transform p, bool worldPositionStays, bool wake)
        {
            if (p == this || p == parentValue) return;
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScaleValue = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wake) attached.WakeTree();
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var ch in t.children)
                    if (ch.attached.name == part && !ch.destroyed) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        void SetSiblingIndex(int index)
        {
            // A transform without a parent keeps its place here, while Unity reorders root objects
            // in the scene. This method is also private here, while Unity makes it public.
            if (parentValue == null) return;
            var list = parentValue.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // Unity's Euler order: Z, then X, then Y; angles in 0..360.
        internal static Vector3 ToEuler(Quaternion q)
        {
            double sx = 2.0 * (q.w * q.x - q.y * q.z);
            sx = Math.Max(-1.0, Math.Min(1.0, sx));
            double x = Math.Asin(sx);
            double y = Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
            double z = Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
            return new Vector3(Deg(x), Deg(y), Deg(z));
        }

        static float Deg(double r)
        {
            double d = r * 180.0 / Math.PI % 360.0;
            if (d < 0) d += 360.0;
            if (d > 359.9999) d = 0;
            return (float)d;
        }

        internal static Quaternion LookRotation(Vector3 f, Vector3 up)
        {
            var r = Vector3.Cross(up, f);
            float rl = (float)Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z);
            if (rl < 1e-6f) r = new Vector3(1, 0, 0); else r = r / rl;
            var u = Vector3.Cross(f, r);
            // Rotation matrix with columns r, u, f to quaternion.
            double m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            double tr = m00 + m11 + m22, w, x, y, z;
            if (tr > 0) { double s = Math.Sqrt(tr + 1.0) * 2; w = 0.25 * s; x = (m21 - m12) / s; y = (m02 - m20) / s; z = (m10 - m01) / s; }
            else if (m00 > m11 && m00 > m22) { double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2; w = (m21 - m12) / s; x = 0.25 * s; y = (m01 + m10) / s; z = (m02 + m20) / s; }
            else if (m11 > m22) { double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2; w = (m02 - m20) / s; x = (m01 + m10) / s; y = 0.25 * s; z = (m12 + m21) / s; }
            else { double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2; w = (m10 - m01) / s; x = (m02 + m20) / s; y = (m12 + m21) / s; z = 0.25 * s; }
            return new Quaternion((float)x, (float)y, (float)z, (float)w);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Kept as the local x/y: the anchors' reference point is taken as the parent's origin.
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// The size is sizeDelta alone and the anchors are ignored. Unity adds the parent's size
        /// times the anchor spread, so the two agree only while anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
