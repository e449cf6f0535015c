// Stand-in for the Unity player loop: what the engine does around the scripts. Not part of Unity's
// API: the start and the tests call it to play Unity's part (set the build list and the scene
// builder, load a scene, set the input for the next frame, run frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;

        internal class Pending { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>The build list: scene names by build index.</summary>
        public static string[] scenes = new string[0];
        /// <summary>Builds the named scene's objects, as the scene file would hold them.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>Exceptions that the scripts threw; Unity logs them and goes on with the frame.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Builds objects as one scene: Awake and OnEnable run once all of them stand.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            MonoBehaviour[] all = deferred.ToArray();
            deferred.Clear();
            foreach (MonoBehaviour b in all) Enable(b);
        }

        /// <summary>Takes an object out of the scene as an asset (a prefab): not found, not run, kept across loads.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.listed = false;
            objects.Remove(g);
            foreach (Transform t in g.transform.children) Prefab(t.go);
            return g;
        }

        /// <summary>Loads a scene at once: the start uses it for the first scene.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentT == null && !g.keep && !g.destroyed) DestroyNow(g);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index];
            Build(() => { if (sceneBuilder != null) sceneBuilder(scenes[index]); });
        }

        /// <summary>Removes every object and pending call, and sets the clock back: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed) DestroyNow(g);
            PlayerPrefs.Reload();
            Screen.Reset();
            QualitySettings.Reset();
            objects.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear(); loads.Clear(); errors.Clear();
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Input.Clear();
            Application.loadedLevel = 0; Application.loadedLevelName = "";
            EventSystems.EventSystem.current = null;
        }

        // Input for the next frame.
        public static void Press(KeyCode key) { Input.next.Add(key); Input.held.Add(key); }
        public static void Release(KeyCode key) { Input.held.Remove(key); Input.nextUp.Add(key); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void PressMouse(int button) { Input.mouseNext.Add(button); }
        public static void ReleaseMouse(int button) { Input.mouseNextUp.Add(button); }
        public static void SetMouse(Vector3 position) { Input.mouse = position; }
        public static void SetJoysticks(params string[] names) { Input.joysticks = names; }

        /// <summary>One frame: Start, FixedUpdate, Update, Invoke, coroutines, then destroys and loads.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Input.BeginFrame();
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = Running();
            foreach (MonoBehaviour b in all) if (!b.started && Alive(b)) { b.started = true; Call(b, "Start"); }
            if (Time.timeScale > 0) foreach (MonoBehaviour b in all) if (Alive(b)) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in all) if (Alive(b)) Call(b, "Update");
            foreach (Pending p in invokes.ToArray())
            {
                if (p.at > Time.time) continue;
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.go.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (!c.Ready()) continue;
                try { if (!c.Step()) coroutines.Remove(c); }
                catch (Exception e) { coroutines.Remove(c); Log(e); }
            }
            foreach (var d in destroys.ToArray())
            {
                if (d.Key > Time.time) continue;
                destroys.Remove(d);
                if (d.Value) DestroyNow(d.Value);
            }
            foreach (AsyncOperation op in loads.ToArray()) op.Advance();
            Input.EndFrame();
        }

        public static void Frames(int count, float dt = 1f / 60f) { for (int i = 0; i < count; i++) Frame(dt); }

        /// <summary>Runs frames until the condition holds; false when it still does not after max frames.</summary>
        public static bool RunUntil(Func<bool> condition, int max = 1000, float dt = 1f / 60f)
        {
            for (int i = 0; i < max && !condition(); i++) Frame(dt);
            return condition();
        }

        static bool Alive(MonoBehaviour b) { return b && b.enabled && b.go.activeInHierarchy; }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components) { MonoBehaviour b = c as MonoBehaviour; if (b != null && b.awoken && b.enabled) list.Add(b); }
            return list;
        }

        // The behaviours on an object and on its children that are active with it.
        internal static List<MonoBehaviour> Behaviours(GameObject g)
        {
            var list = new List<MonoBehaviour>();
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (Transform t in g.transform.children.ToArray()) if (t.go.activeSelf) list.AddRange(Behaviours(t.go));
            return list;
        }

        // Awake (once) and OnEnable for a behaviour whose object is active.
        internal static void Enable(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed || !b.go.listed || !b.go.activeInHierarchy) return;
            if (building > 0 && !b.awoken) { if (!deferred.Contains(b)) deferred.Add(b); return; }
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static MethodInfo Method(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > 1) continue;
                    if (found == null || (m.GetParameters().Length == 1) == withArg) found = m;
                }
            methods[key] = found;
            return found;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name, false);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { null } : null);
                if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        internal static void Log(Exception e)
        {
            errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void DestroyNow(Object o)
        {
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g == null && c == null) { o.destroyed = true; return; }
            if (g == null)
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled && c.go.activeInHierarchy) Call((MonoBehaviour)c, "OnDisable");
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            if (g.activeInHierarchy) foreach (MonoBehaviour b in Behaviours(g)) if (b.awoken && b.enabled) Call(b, "OnDisable");
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            MarkDestroyed(g);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform t in g.transform.children.ToArray()) MarkDestroyed(t.go);
        }
    }
}
