// Stand-in for UnityEngine's GameObject (outside code, not rebuilt): components found by type,
// AddComponent with Awake/OnEnable, SetActive with OnEnable/OnDisable, Find by name, blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformValue;
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        // A blank placeholder stands for a prefab or scene object that has no asset here.
        internal bool isBlank;
        // A prefab template (from Resources or a bundle) is not in the scene: no Awake/Start/Update.
        internal bool isTemplate;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transformValue = rect ? new RectTransform() : new Transform();
            transformValue.attached = this;
            components.Add(transformValue);
            EngineLoop.Register(this);
        }

        public Transform transform => transformValue;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformValue; t != null; t = t.parentValue)
                    if (!t.attached.activeSelfValue) return false;
                return true;
            }
        }

        internal bool inScene => !destroyed && !transformValue.root.attached.isTemplate;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            WakeTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformValue;
            if (type == typeof(RectTransform)) return MakeRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && Find(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.attached = this;
            components.Add(c);
            if (isBlank) Blank.Fill(c);
            Wake(this);
            return c;
        }

        RectTransform MakeRect()
        {
            if (transformValue is RectTransform rt) return rt;
            var old = transformValue;
            rt = new RectTransform { attached = this };
            rt.CopyLocal(old);
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentValue = rt;
            components[components.IndexOf(old)] = rt;
            transformValue = rt;
            return rt;
        }

        internal Component Find(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A blank placeholder makes a missing concrete component when it is asked for.
        internal Component FindOrMake(Type type)
        {
            var c = Find(type);
            if (c == null && isBlank && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && !type.ContainsGenericParameters && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour))
                c = AddComponent(type);
            return c;
        }

        /// <summary>
        /// On a blank placeholder, a missing concrete component is added and returned; Unity's
        /// GetComponent gives null when there is none.
        /// </summary>
        public T GetComponent<T>() => (T)(object)FindOrMake(typeof(T));

        // Self and active children, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(transformValue, list, true);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list, bool self)
        {
            if (!self && !t.attached.activeSelfValue) return;
            foreach (var c in t.attached.components)
                if (!c.destroyed && c is T tc) list.Add(tc);
            foreach (var ch in t.children.ToArray())
                if (!ch.destroyed) Collect(ch, list, false);
        }

        /// <summary>
        /// No error is logged when no component has the method, whereas Unity's default
        /// RequireReceiver option reports one; the message also reaches every MonoBehaviour whether
        /// or not the object is active, unlike Unity, which sends nothing to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Messages.Find(b.GetType(), methodName, 1) ?? Messages.Find(b.GetType(), methodName, 0);
                if (m != null) Messages.Call(b, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (var go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go.name == name) return go;
                if (name.Contains("/") && go.transform.parentValue == null)
                {
                    var path = name.TrimStart('/');
                    int i = path.IndexOf('/');
                    if (go.name == path.Substring(0, i))
                    {
                        var t = go.transform.Find(path.Substring(i + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
            }
            return null;
        }

        // Brings every behaviour under this object in step with its active/enabled state:
        // Awake once when first active, OnEnable/OnDisable on change, coroutines stop when inactive.
        internal void WakeTree()
        {
            Wake(this);
            foreach (var ch in transformValue.children.ToArray())
                if (!ch.destroyed) ch.attached.WakeTree();
        }

        static void Wake(GameObject go)
        {
            bool active = go.inScene && go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || c.destroyed) continue;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    EngineLoop.Awoken(b);
                    Messages.Send(b, "Awake");
                }
                bool on = active && b.enabledValue && !c.destroyed;
                if (on && !b.isOn)
                {
                    b.isOn = true;
                    Messages.Send(b, "OnEnable");
                }
                else if (!on && b.isOn)
                {
                    b.isOn = false;
                    Messages.Send(b, "OnDisable");
                }
                if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        internal static void WakeOne(GameObject go) => Wake(go);
    }
}
