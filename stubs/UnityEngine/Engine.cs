// Stand-in for the Unity engine's player loop: object registry, messages, coroutines, invokes, Instantiate,
// destroy at the end of the frame and scene loading. EngineHost is the side the host program (the Player) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the imitated player loop. Engine keeps every registered GameObject, plus the
    /// coroutines, invokes, timed destroys and later actions waiting to run. Each Frame advances
    /// the clocks by a fixed step, calls Start, physics and Update, steps coroutines, invokes and
    /// later actions, destroys queued objects, sweeps dead entries and loads any pending scene.
    /// Instantiate copies a hierarchy and its fields while loading is raised, so no script wakes
    /// until the copy is whole. EngineHost is what the host calls to register scenes and assets,
    /// step frames, and send input and messages.
    /// </summary>
    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator routine;
        public string name;
        public Coroutine handle = new Coroutine();
        public double untilScaled = double.MinValue, untilReal = double.MinValue;
        public int resumeFrame;
        public bool stopped;
    }

    internal class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public double due, rate;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(double due, GameObject go)> timedDestroys = new List<(double, GameObject)>();
        // The clocks, kept in double so that long runs do not drift.
        internal static double clock, realClock;
        static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<(int frame, Action action)> later = new List<(int, Action)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static event Action FrameHooks;
        internal static int loading;
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go) => all.Add(go);

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        // Calls a script message by name, as Unity does; an exception is logged and the frame goes on.
        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (Exception e) { Report(e); return null; }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        // Visits an object and the children that are active along with it.
        static void Walk(GameObject go, Action<GameObject> visit)
        {
            visit(go);
            foreach (Transform c in go.transform.children.ToArray())
                if (c.gameObject.selfActive) Walk(c.gameObject, visit);
        }

        static MonoBehaviour[] Scripts(GameObject go) => go.components.OfType<MonoBehaviour>().ToArray();

        static void Wake(GameObject go)
        {
            foreach (var b in Scripts(go))
            {
                if (!go.activeInHierarchy || go.destroyed) return;
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && go.activeInHierarchy) Call(b, "OnEnable");
            }
        }

        static void Sleep(GameObject go)
        {
            foreach (var b in Scripts(go))
            {
                if (b.awoken && b.enabled) Call(b, "OnDisable");
                StopCoroutines(b, r => true);
            }
        }

        static bool Live(GameObject go) => loading == 0 && go.InScene;

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && Live(c.gameObject) && c.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.enabled) Call(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!Live(go) || wasActive == go.activeInHierarchy) return;
            Walk(go, wasActive ? Sleep : Wake);
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            var parent = go.transform.parent;
            if (parent is not null && parent.gameObject.Root.isAsset && !go.isAsset)
                foreach (var d in Tree(go)) all.Remove(d);
            else ActiveChanged(go, wasActive);
        }

        internal static void DontDestroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go is not null) go.Root.keep = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.IsDead) return;
            var go = obj as GameObject;
            // A component is destroyed at once and the delay t is ignored, unlike Unity, which
            // honours the delay and removes a destroyed component only at the end of the current
            // frame, calling OnDisable and OnDestroy then.
            if (go is null)
            {
                var c = (Component)obj;
                if (c is MonoBehaviour b && b.awoken) { if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable"); Call(b, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (t > 0) timedDestroys.Add((clock + t, go));
            else if (!go.pendingDestroy) { go.pendingDestroy = true; destroyQueue.Add(go); }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy && go.InScene) Walk(go, Sleep);
            foreach (var d in Tree(go))
                foreach (var b in Scripts(d)) if (b.awoken) Call(b, "OnDestroy");
            foreach (var d in Tree(go)) { d.destroyed = true; foreach (var c in d.components) c.destroyed = true; }
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Sweep()
        {
            all.RemoveAll(g => g.destroyed);
            routines.RemoveAll(r => r.owner.IsDead);
            invokes.RemoveAll(i => i.owner.IsDead);
        }

        internal static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split('/');
            foreach (var go in all.ToArray())
            {
                if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy || !go.InScene) continue;
                var t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t is not null && t.name == parts[i];
                }
                if (match) return go;
            }
            return null;
        }

        internal static List<GameObject> FindWithTag(string tag) =>
            all.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy && g.InScene).ToList();

        // Copies a hierarchy the way Unity's Instantiate does: fields copied, references into the copy remapped.
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                if (parent is not null) clone.transform.SetParent(parent, false);
                if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }
            finally { loading--; }
            if (Live(clone) && clone.activeInHierarchy) Walk(clone, Wake);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[source] = go;
            go.tag = source.tag;
            go.selfActive = source.selfActive;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly HashSet<Type> bookkeeping = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); !bookkeeping.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked NonSerialized are copied too. So are fields of types
                    // Unity does not serialize, such as dictionaries, which end up as shared
                    // references. Unity's Instantiate, by contrast, copies only serialized data.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if ((engineType || serialized) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Events.UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CloneValue(arr.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CloneValue(x, map));
                    return list;
                default: return v;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var r = new Routine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Routine, bool> which)
        {
            foreach (var r in routines.Where(r => r.owner == (object)owner && which(r)).ToList()) { r.stopped = true; routines.Remove(r); }
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { r.stopped = true; routines.Remove(r); return; }
            r.untilScaled = r.untilReal = double.MinValue;
            r.resumeFrame = Time.frameCount + 1;
            // Any other yielded value, including another Coroutine, waits only until the next
            // frame, unlike Unity, which resumes after a yielded Coroutine has finished.
            switch (r.routine.Current)
            {
                case WaitForSeconds w: r.untilScaled = clock + w.seconds; break;
                case WaitForSecondsRealtime w: r.untilReal = realClock + w.seconds; break;
            }
        }

        static bool Ready(Routine r) =>
            Time.frameCount >= r.resumeFrame && clock >= r.untilScaled - 1e-6 && realClock >= r.untilReal - 1e-6;

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = clock + time, rate = rate });

        static void RunStarts()
        {
            foreach (var go in all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || !go.InScene) continue;
                foreach (var b in Scripts(go))
                    if (b.awoken && !b.started && b.enabled && go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            }
        }

        internal static void Frame()
        {
            // Every frame counts exactly 1/60 of a second of both scaled and unscaled time,
            // whatever time really passed, unlike Unity, where deltaTime measures the real length
            // of the frame.
            const double dt = 1.0 / 60;
            Time.unscaledDeltaTime = (float)dt;
            Time.deltaTime = (float)dt * Time.timeScale;
            clock += dt * Time.timeScale;
            realClock += dt;
            Time.frameCount++;
            RunStarts();
            Physics2D.Step(Time.deltaTime);
            // Frame sends Update but never LateUpdate, unlike Unity, which calls LateUpdate on
            // enabled scripts after every Update of the frame.
            foreach (var go in all.ToArray())
            {
                if (go.destroyed || go.pendingDestroy || !go.InScene) continue;
                foreach (var b in Scripts(go))
                    if (b.started && b.enabled && go.activeInHierarchy) Call(b, "Update");
            }
            foreach (var r in routines.ToArray())
                if (!r.stopped && !r.owner.IsDead && Ready(r)) Step(r);
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.IsDead || clock < i.due - 1e-6) continue;
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                Call(i.owner, i.method);
            }
            foreach (var l in later.Where(l => l.frame <= Time.frameCount).ToList()) { later.Remove(l); Run(l.action); }
            FrameHooks?.Invoke();
            foreach (var d in timedDestroys.Where(d => clock >= d.due - 1e-6).ToList()) { timedDestroys.Remove(d); Destroy(d.go, 0); }
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                batch.ForEach(DestroyNow);
            }
            Sweep();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
            Input.keys.Clear();
        }

        internal static void Run(Action action)
        {
            try { action(); } catch (Exception e) { Report(e); }
        }

        internal static void LoadScene(string name)
        {
            foreach (var go in all.Where(g => g.transform.parent is null && !g.keep).ToList()) DestroyNow(go);
            Sweep();
            int first = all.Count;
            loading++;
            try { scenes[name](); }
            finally { loading--; }
            foreach (var go in all.Skip(first).ToList())
                if (!go.destroyed && go.activeInHierarchy && go.InScene) Wake(go);
            RunStarts();
        }
    }

    /// <summary>The host's side of the engine: scenes, resources, frames, pointer and keys.</summary>
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => Engine.resources[path] = asset;
        public static void LoadScene(string name) => Engine.LoadScene(name);
        public static void Frame() => Engine.Frame();
        public static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame(); }
        public static void SetPointer(Vector3 screen) => Input.mousePosition = screen;
        public static void PressKey(KeyCode key) => Input.keys.Add(key);
        public static List<Exception> Errors => Engine.errors;
        public static void Report(Exception e) => Engine.Report(e);
        public static event Action FrameHooks { add => Engine.FrameHooks += value; remove => Engine.FrameHooks -= value; }

        /// <summary>Marks a built object as an asset (a prefab): kept outside the scene.</summary>
        public static T MakeAsset<T>(T root) where T : Object
        {
            var go = root as GameObject ?? ((Component)(Object)root).gameObject;
            go.isAsset = true;
            Engine.all.RemoveAll(g => g.Root == go);
            return root;
        }

        public static IEnumerable<GameObject> Roots() => Engine.all.Where(g => g.transform.parent is null && g.InScene && g.hideFlags == HideFlags.None).ToList();

        /// <summary>Sends a script message (OnMouseDown, OnApplicationPause, ...) to every script of an object.</summary>
        public static void Send(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, message, args);
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (var go in Engine.all.Where(g => g.InScene && !g.destroyed).ToList()) Send(go, message, args);
        }

        /// <summary>Runs an action on a later frame, as a native plug-in's callback arrives.</summary>
        public static void Later(int frames, Action action) => Engine.later.Add((Time.frameCount + frames, action));

        /// <summary>Adds a listener that the scene itself wires (a persistent one, kept by RemoveAllListeners).</summary>
        public static void Wire(Events.UnityEventBase e, Object target, string method, object argument = null) => e.persistent.Add((target, method, argument));
    }
}
