// Stand-in for the scenes and prefabs that have no asset here (outside code, not rebuilt): blank
// placeholders whose serialized reference fields are filled with more blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Blank
    {
        // Components made while filling fields are filled too, down to this depth.
        const int MaxDepth = 2;
        [ThreadStatic] static int depth;

        internal static GameObject Object(string name, bool template)
        {
            var go = new GameObject(name, true) { isBlank = true, isTemplate = template };
            return go;
        }

        // A blank asset (art, text, scriptable object) of the given type.
        internal static UnityEngine.Object Asset(Type type, string name)
        {
            if (type == typeof(UnityEngine.Object) || type == typeof(GameObject)) return Object(name, true);
            if (typeof(Component).IsAssignableFrom(type)) return Object(name, true).FindOrMake(type);
            if (type.IsAbstract) return null;
            UnityEngine.Object o = typeof(ScriptableObject).IsAssignableFrom(type)
                ? ScriptableObject.CreateInstance(type)
                : (UnityEngine.Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        internal static void Fill(object target)
        {
            if (depth > MaxDepth) return;
            depth++;
            try { FillFields(target, target as Component); }
            finally { depth--; }
        }

        static void FillFields(object target, Component owner)
        {
            var type = target.GetType();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.GetValue(target) != null) continue;
                    var v = Make(f.FieldType, f.Name, owner);
                    if (v != null) f.SetValue(target, v);
                }
            }
        }

        static object Make(Type ft, string name, Component owner)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
            {
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    if (ft.IsAbstract && ft != typeof(Transform) || ft == typeof(Component) || ft == typeof(MonoBehaviour) || ft == typeof(Behaviour)) return null;
                    // A field named as a prefab holds a template outside the scene; others hold a child.
                    bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                    var child = Object(name.Trim('_'), owner == null || prefab);
                    if (owner != null && !prefab) child.transform.SetParent(owner.transform, false, false);
                    if (ft == typeof(GameObject)) return child;
                    return child.FindOrMake(ft);
                }
                return Asset(ft, name);
            }
            if (ft.IsClass && !ft.IsAbstract && (ft.IsSerializable || typeof(Events.UnityEventBase).IsAssignableFrom(ft)) && !typeof(Delegate).IsAssignableFrom(ft)
                && (ft.Namespace == null || !ft.Namespace.StartsWith("System")) && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                var o = Activator.CreateInstance(ft);
                if (depth <= MaxDepth) { depth++; try { FillFields(o, owner); } finally { depth--; } }
                return o;
            }
            return null;
        }
    }
}
