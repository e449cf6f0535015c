// Stand-in for Unity's engine (UnityEngine.dll): objects, game objects, components and behaviours.
// Only the members that src/ calls, plus the host-side calls in Host.cs. No drawing, no sound,
// no physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Destruction is a flag that makes an object compare equal to null; game objects join Host's
    /// list when built, and components route Awake, OnEnable, OnDisable, queued destroys, invokes
    /// and coroutine steps through Host, which runs them frame by frame.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public string name
        {
            get { Component c = this as Component; return c != null && !ReferenceEquals(c.go, null) ? c.go.name : _name; }
            set { Component c = this as Component; if (c != null && !ReferenceEquals(c.go, null)) c.go.name = value; else _name = value; }
        }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xnull = !x, ynull = !y;
            if (xnull || ynull) return xnull && ynull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            Host.destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).go;
            go.transform.root.gameObject.keep = true;
        }

        // Copies the whole hierarchy with its components and their public fields; references into the
        // copied hierarchy point at the copies.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).go;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            var comps = new List<Component>();
            foreach (var pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                CopyFields(from, (Component)pair.Value, map);
                comps.Add((Component)pair.Value);
            }
            foreach (Component c in comps) Host.Enable(c);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            Transform t = copy.transform;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = source.transform.localPosition;
            t.localEulerAngles = source.transform.localEulerAngles;
            t.localScale = source.transform.localScale;
            if (t is RectTransform) ((RectTransform)t).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.go, t, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly || from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityStandardAssets");
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private script fields are skipped even when marked SerializeField, so the
                    // copy keeps its initializer values for them, whereas Unity copies such
                    // fields.
                    if (f.IsNotSerialized || !engine && !f.IsPublic && t != typeof(Behaviour)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour) ((Behaviour)to)._enabled = ((Behaviour)from)._enabled;
        }

        // What Unity's serializer gives a script's public fields that hold nothing: "" for a string, an
        // empty array or list, a new instance of a [Serializable] class. Engine objects stay null.
        internal static void Serialized(Component script)
        {
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(script) != null) continue;
                    if (type == typeof(string)) f.SetValue(script, "");
                    else if (type.IsArray) f.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsSerializable && type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type))
                        f.SetValue(script, Activator.CreateInstance(type, true));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
            Array a = value as Array;
            if (a != null)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            IList l = value as IList;
            if (l != null && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            // Other reference values, such as instances of Serializable classes, are returned as
            // they are, so the original and the copy share one instance, where Unity gives a
            // serialized class field its own copy.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool keep;
        internal bool listed = true;
        Transform _transform;
        /// <summary>
        /// Any string is taken as a tag here, while Unity rejects a tag that the project has not
        /// defined.
        /// </summary>
        public string tag { get; set; }
        public int layer { get; set; }

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            tag = "Untagged";
            _transform = rect ? new RectTransform() : new Transform();
            _transform.go = this;
            components.Add(_transform);
            Host.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (_transform.parentT == null || _transform.parentT.go.activeInHierarchy); }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool parentActive = _transform.parentT == null || _transform.parentT.go.activeInHierarchy;
            activeSelf = value;
            if (!parentActive) return;
            foreach (MonoBehaviour b in Host.Behaviours(this))
            {
                if (value) Host.Enable(b);
                else if (b.awoken && b.enabled) Host.Call(b, "OnDisable");
            }
            if (!value) Host.coroutines.RemoveAll(r => r.owner.go == this || r.owner.transform.IsChildOf(_transform));
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                // A UI object swaps its Transform for a RectTransform, as in Unity.
                Transform t = (Transform)(object)Activator.CreateInstance(typeof(T), true);
                t.go = this;
                t.parentT = _transform.parentT;
                t.children.AddRange(_transform.children);
                foreach (Transform child in t.children) child.parentT = t;
                if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(_transform)] = t;
                t.localPosition = _transform.localPosition;
                components[components.IndexOf(_transform)] = t;
                _transform = t;
                return (T)(object)t;
            }
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            if (c is MonoBehaviour) Serialized(c);
            components.Add(c);
            Host.Enable(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        // Active objects only, by name.
        public static GameObject Find(string name)
        {
            // The whole name is compared, so a path made of a parent name, a slash and a child
            // name finds nothing here, while Unity's Find follows such paths.
            foreach (GameObject g in Host.objects) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !b.enabled) continue;
                MethodInfo m = Host.Method(b.GetType(), methodName, value != null);
                if (m == null) continue;
                received = true;
                try
                {
                    object result = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null);
                    if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
                }
                catch (TargetInvocationException e) { Host.Log(e.InnerException); }
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                MonoBehaviour b = this as MonoBehaviour;
                if (b == null || !go.activeInHierarchy) return;
                if (value) Host.Enable(b);
                else if (b.awoken) Host.Call(b, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Pending { owner = this, method = methodName, at = Time.time + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            // The first step runs even when the object is inactive, where Unity logs an error and
            // starts nothing. Host.Frame steps this list after Update, so a routine started in
            // Start, Update or an Invoke that yields null resumes in that same frame, while Unity
            // resumes it on the next frame.
            if (c.Step()) Host.coroutines.Add(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Host.Method(GetType(), methodName, value != null);
            // A name with no matching method throws NullReferenceException here, while Unity logs
            // an error instead.
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null));
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal float until;

        // Runs the routine to its next yield; false once it has ended.
        internal bool Step()
        {
            if (!routine.MoveNext()) { done = true; return false; }
            WaitForSeconds w = routine.Current as WaitForSeconds;
            until = w != null ? Time.time + w.seconds : 0f;
            return true;
        }

        internal bool Ready()
        {
            object y = routine.Current;
            if (y is WaitForSeconds) return Time.time >= until;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is WWW) return ((WWW)y).isDone;
            if (y is Coroutine) return ((Coroutine)y).done;
            return true;
        }
    }
}
