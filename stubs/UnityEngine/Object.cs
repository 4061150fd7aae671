// Stand-in for the Unity engine: objects, game objects, components and transforms, written from the project's calls (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool dead;
        [NonSerialized] string objName;
        public virtual string name { get => objName; set => objName = value; }
        internal virtual bool Dead => dead;
        static bool Alive(Object o) => o is not null && !o.Dead;

        public static bool operator ==(Object a, Object b)
        {
            bool na = !Alive(a), nb = !Alive(b);
            return na || nb ? na && nb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>Removed at the end of the frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            // Removal at frame end sends no OnDisable or OnDestroy here, whereas Unity sends
            // OnDisable to enabled scripts of an active object and then OnDestroy.
            if (Alive(obj)) Engine.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.live && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t && !c.Dead) return t;
            return null;
        }

        /// <summary>Deep copy of the hierarchy: every component and field; references into the copied
        /// hierarchy (and closures of delegates) point to the copies, lists and arrays are copied.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(src, map);
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component c) CopyFields(c, kv.Value, map);
            copy.name = src.name + "(Clone)";
            if (copy.live) copy.WakeTree();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
            map[src] = go;
            foreach (var c in src.components)
            {
                var n = c is Transform ? go.transform : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Copies every instance field not marked NonSerialized, private fields and delegates
            // included, while Unity's Instantiate copies only serialized fields, so state that
            // Unity would reset to its initial values survives the copy here.
            for (var t = from.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is UnityEvent ev) return ev.Copy(d => (UnityAction)CopyValue(d, map));
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (var x in d.GetInvocationList())
                {
                    var nt = x.Target == null ? null : CopyValue(x.Target, map);
                    r = Delegate.Combine(r, ReferenceEquals(nt, x.Target) ? x : Delegate.CreateDelegate(x.GetType(), nt, x.Method));
                }
                return r;
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) nl.Add(CopyValue(x, map));
                return nl;
            }
            if (v.GetType().IsDefined(typeof(CompilerGeneratedAttribute)))
            {
                // a lambda's closure: copied so that it captures the copies
                var c = RuntimeHelpers.GetUninitializedObject(v.GetType());
                map[v] = c;
                CopyFields(v, c, map);
                return c;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal readonly bool live;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            live = Engine.importing == 0;
            // Unity gives a plain Transform to objects created outside a canvas; here every object
            // gets a RectTransform.
            transform = new RectTransform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var disabled = !value && live && activeInHierarchy ? GetComponentsInChildren<MonoBehaviour>() : null;
            activeSelf = value;
            // Activation runs only Awake for scripts not yet awake; unlike Unity, no OnEnable is
            // sent to the enabled scripts.
            if (value && live && activeInHierarchy) WakeTree();
            if (disabled != null)
                foreach (var mb in disabled)
                    if (mb.awoken && mb.enabled) Engine.Send(mb, "OnDisable");
        }

        /// <summary>Awake for the not yet awake scripts of the active part of this hierarchy.</summary>
        internal void WakeTree()
        {
            if (!activeSelf || Dead) return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Wake();
            foreach (var t in transform.children.ToArray()) t.gameObject.WakeTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (live && activeInHierarchy && c is MonoBehaviour mb) mb.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.Dead) return t;
            return default;
        }
        public T[] GetComponents<T>() => components.FindAll(c => c is T && !c.Dead).ConvertAll(c => (T)(object)c).ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (var t in transform.children) t.gameObject.Collect(list, includeInactive);
        }

        internal override bool Dead => dead;
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        internal override bool Dead => dead || go.Dead;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        /// <summary>Turning a script off on an active object calls its OnDisable.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Turning a script back on sends nothing here, while Unity calls OnEnable when an
                // active object's script is enabled.
                if (!value && this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy) Engine.Send(mb, "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal void Wake()
        {
            if (awoken || Dead) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(co);
            co.Step();
            return co;
        }    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        /// <summary>World = parent's world + parent's lossy scale * local (no rotation).</summary>
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == this) return;
            Vector3 pos = position, scale = lossyScale;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = parentT == null ? scale : Div(scale, parentT.lossyScale);
            }
            if (go.live && go.activeInHierarchy) go.WakeTree();
        }

        /// <summary>A child by name, or a path of names ("A/B"); inactive children included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    /// <summary>Every GameObject of the stand-in has a RectTransform (pivot at the centre).</summary>
    public class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * 0.5f;
            set { var max = offsetMax; sizeDelta = max - value; anchoredPosition = (max + value) * 0.5f; }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * 0.5f;
            set { var min = offsetMin; sizeDelta = value - min; anchoredPosition = (min + value) * 0.5f; }
        }
    }
}
