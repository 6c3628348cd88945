// Stand-in for the Unity engine's player loop (the engine is not on this machine): the object registry,
// message calls by reflection (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy), coroutines, Invoke, Destroy at the end of the frame, Instantiate, scene loading through the
// scenes and prefabs that the host registers, and the frame step (50 frames per game second).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Prints one line "kind: text" for each thing the game logs or asks of a stand-in.</summary>
    public static class HostLog
    {
        public static Action<string> Output = Console.WriteLine;
        public static void Print(string kind, string text) { Output(kind + ": " + text); }
    }

    public static class Engine
    {
        public const float FrameTime = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int deferred;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static float fixedAccumulator;

        internal static Scene DontDestroyScene = new Scene("DontDestroyOnLoad", -1);
        internal static Scene ActiveScene = new Scene("", -1);
        internal static Scene SceneForNewObjects = ActiveScene;
        internal static bool BuildingPrefab;
        public static bool QuitRequested;
        public static IReadOnlyList<string> SceneNames => sceneOrder;

        class InvokeCall { public MonoBehaviour target; public string method; public float due; public float repeat; }

        // ---- registration by the host ----
        public static void RegisterScene(string name, Action build) { scenes[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }
        public static IEnumerable<string> PrefabPaths => prefabBuilders.Keys;

        /// <summary>Builds a prefab: its objects stay outside every scene and get no messages.</summary>
        public static GameObject GetPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out var p)) return p;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            bool was = BuildingPrefab;
            BuildingPrefab = true;
            try { p = build(); } finally { BuildingPrefab = was; }
            prefabs[path] = p;
            return p;
        }

        /// <summary>As Unity's Resources.UnloadUnusedAssets, which a scene load runs too: a built prefab that
        /// no live object, running coroutine or other kept prefab reaches through its fields is freed, so
        /// Resources.FindObjectsOfTypeAll no longer lists it and the next Resources.Load builds a fresh one.</summary>
        internal static void UnloadUnusedPrefabs()
        {
            // Only instance fields are walked, starting from live objects and coroutine stacks, so
            // a prefab that only a static field holds is freed here; Unity also keeps assets that
            // static variables reach.
            var reached = new HashSet<object>(ReferenceEqualityComparer.Instance);
            var pending = new Stack<object>(AllObjects().Cast<object>().Concat(coroutines.SelectMany(c => c.stack)));
            while (pending.Count > 0)
            {
                object v = pending.Pop();
                if (v == null || v is string || v is Type || v is MemberInfo || (!v.GetType().IsValueType && !reached.Add(v))) continue;
                if (v is Delegate d) { foreach (var one in d.GetInvocationList()) pending.Push(one.Target); continue; }
                if (v is Array a) { if (!a.GetType().GetElementType().IsPrimitive) foreach (var x in a) pending.Push(x); continue; }
                Type t = v.GetType();
                if (t.IsPrimitive || t.IsEnum || (t.Namespace ?? "").StartsWith("System") && !(t.Namespace ?? "").StartsWith("System.Collections") && !t.Name.StartsWith("ValueTuple")) continue;
                for (; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.FieldType.IsPrimitive && !f.FieldType.IsPointer) pending.Push(f.GetValue(v));
            }
            foreach (var key in prefabs.Where(p => !reached.Contains(p.Value)).Select(p => p.Key).ToList()) prefabs.Remove(key);
        }

        /// <summary>Starts the game as the player does: the load-time initialisers, then the first scene.</summary>
        public static void Boot(Assembly game, string firstScene)
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(FrameContext.Instance);
            RunInitialisers(game, RuntimeInitializeLoadType.BeforeSceneLoad);
            LoadScene(firstScene);
            FinishSceneLoad();
            RunInitialisers(game, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static void RunInitialisers(Assembly game, RuntimeInitializeLoadType when)
        {
            foreach (var t in game.GetTypes())
                foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (RuntimeInitializeOnLoadMethodAttribute a in m.GetCustomAttributes(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                        if (a.loadType == when) Guard(() => m.Invoke(null, null));
        }

        // ---- registry ----
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToList();
        public static GameObject[] ActiveRoots() => ActiveObjects().Where(g => g.transform.parent == null).ToArray();
        internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        internal static GameObject Find(string path)
        {
            if (path.Contains("/"))
            {
                bool rooted = path.StartsWith("/");
                string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
                foreach (var g in ActiveObjects())
                {
                    if (g.name != parts[0] || (rooted && g.transform.parent != null)) continue;
                    if (parts.Length == 1) return g;
                    // As Unity's: below an active first object, the path is followed as Transform.Find
                    // does, so an inactive object at its end is found (the tutorial shows prompts so).
                    var t = g.transform.Find(parts[1]);
                    if (t != null) return t.gameObject;
                }
                return null;
            }
            return ActiveObjects().FirstOrDefault(g => g.name == path);
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type t, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (var g in includeInactive ? AllObjects() : ActiveObjects())
            {
                if (t.IsInstanceOfType(g)) found.Add(g);
                else found.AddRange(g.GetComponents(t));
            }
            return found;
        }

        internal static IEnumerable<T> FindAllIncludingPrefabs<T>()
        {
            var list = FindObjectsOfType(typeof(T), true).Cast<T>().ToList();
            foreach (var p in prefabs.Values) list.AddRange(p.GetComponentsInChildren<T>(true));
            return list;
        }

        // ---- messages ----
        static MethodInfo Method(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (Type c = t; c != null && m == null; c = c.BaseType)
                m = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            if (m == null && args == 0) m = Method(t, name, 1);
            methods[(t, name, args)] = m;
            return m;
        }

        /// <summary>Calls a message on a behaviour; a method that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object[] args)
        {
            var m = Method(mb.GetType(), name, args?.Length ?? 0);
            if (m == null) return false;
            object[] a = m.GetParameters().Length == 0 ? null : args ?? new object[m.GetParameters().Length];
            object r = null;
            Guard(() => r = m.Invoke(mb, a));
            if (r is IEnumerator e) StartCoroutine(mb, e);
            return true;
        }

        /// <summary>Runs game code as the engine does: an exception is logged and the frame goes on.</summary>
        public static void GuardPublic(Action a) { Guard(a); }
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
        }

        static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            HostLog.Print("Exception", e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static void ComponentAdded(Component c)
        {
            if (deferred > 0 || c.gameObject.isPrefab || !c.gameObject.activeInHierarchy) return;
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour mb) Call(mb, "Awake", null);
            }
            if (c is Behaviour b && b.enabledFlag && !c.destroyed && c.gameObject.activeInHierarchy) SendEnable(b, true);
        }

        internal static void SendEnable(Behaviour b, bool on)
        {
            if (b is MonoBehaviour mb && b.awoken) Call(mb, on ? "OnEnable" : "OnDisable", null);
        }

        internal static void SendActivation(GameObject go, bool active)
        {
            if (deferred > 0 || go.isPrefab) return;
            foreach (var c in go.components.ToList())
            {
                if (active) Wake(c);
                else if (c is Behaviour b && b.enabledFlag && c.awoken)
                {
                    SendEnable(b, false);
                    if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                }
            }
            foreach (Transform t in go.transform.children.ToList())
                if (t.gameObject.activeSelf && !t.destroyed) SendActivation(t.gameObject, active);
        }

        static void WakeTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (Transform t in go.transform.children.ToList()) WakeTree(t.gameObject);
        }

        static List<MonoBehaviour> Behaviours() =>
            ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabledFlag && b.awoken && !b.destroyed).ToList();

        static void RunStarts()
        {
            foreach (var b in Behaviours())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Call(b, message, null);
        }

        /// <summary>Sends a physics message to every behaviour of the object, enabled or not, as Unity does.</summary>
        internal static void SendPhysicsMessage(GameObject go, string message, object arg)
        {
            if (go.destroyed) return;
            // The lookup asks for a one-parameter method, so a collision or trigger handler
            // declared without the parameter gets no message here; Unity also calls such handlers
            // when they leave the parameter out.
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Call(mb, message, new[] { arg });
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            bool wasPrefab = BuildingPrefab;
            BuildingPrefab = false;
            deferred++;
            GameObject clone;
            try
            {
                SceneForNewObjects = parent != null && !parent.gameObject.isPrefab ? parent.gameObject.scene : ActiveScene;
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, false);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { deferred--; BuildingPrefab = wasPrefab; SceneForNewObjects = ActiveScene; }
            WakeTree(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            var t = go.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            // Of a RectTransform, only the local position, rotation and scale, the size, the
            // anchors and the pivot carry over to the clone, whereas Unity's Instantiate copies
            // every RectTransform value.
            if (src.transform is RectTransform sr && t is RectTransform tr) { tr.sizeDelta = sr.sizeDelta; tr.anchorMin = sr.anchorMin; tr.anchorMax = sr.anchorMax; tr.pivot = sr.pivot; }
            map[src.transform] = t;
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectRef = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
                if (!child.destroyed) CloneTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsEngineType(t) && !Serialized(f)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
                }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>));

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Events.UnityEventBase e: return e.CloneFor(map);
                case Array a:
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                    return na;
                }
                case IList l when v.GetType().IsGenericType:
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CloneValue(x, map, depth + 1));
                    return nl;
                }
            }
            Type vt = v.GetType();
            // A field holding an instance of a class that is not marked Serializable is shared by
            // reference with the clone. Unity does not serialize such a field, so its clone keeps
            // its own default value.
            if (vt.IsValueType || depth > 7 || !vt.IsSerializable || vt.IsGenericType || vt.Namespace?.StartsWith("System") == true) return v;
            var copy = Activator.CreateInstance(vt, true);
            foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, f.IsNotSerialized ? f.GetValue(v) : CloneValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        // ---- Destroy ----
        internal static void Destroy(Object o, float delay)
        {
            if (o == null) return;
            destroys.Add((o, Time.time + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) SendActivation(go, false);
                DestroyTree(go);
                go.transform.parentRef?.children.Remove(go.transform);
                go.transform.parentRef = null;
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.enabledFlag && c.awoken && c.gameObject.activeInHierarchy) SendEnable(b, false);
                if (c is MonoBehaviour mb && c.awoken) { Call(mb, "OnDestroy", null); StopAllCoroutines(mb); CancelInvoke(mb, null); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToList()) DestroyTree(t.gameObject);
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && c.awoken) { Call(mb, "OnDestroy", null); StopAllCoroutines(mb); CancelInvoke(mb, null); }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.wait = null;
            while (!co.done)
            {
                if (co.owner.destroyed) { co.done = true; break; }
                var top = co.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitStart = Time.time; co.waitStartUnscaled = Time.unscaledTime; co.waitFrame = Time.frameCount;
                break;
            }
            if (co.done) coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds w: return !endOfFrame && Time.time - co.waitStart >= w.seconds - 1e-4f;
                case Coroutine other: return !endOfFrame && other.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case CustomYieldInstruction c: return !endOfFrame && !c.keepWaiting;
                default: return !endOfFrame && Time.frameCount > co.waitFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (!co.done && coroutines.Contains(co) && Ready(co, endOfFrame)) Advance(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, object which)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && (c == which || c.routine == which
                || (which is string s && c.routine.GetType().Name.Contains("<" + s + ">")))).ToList())
            { co.done = true; coroutines.Remove(co); }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeCall { target = mb, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes.RemoveAll(i => ReferenceEquals(i.target, mb) && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (var call in invokes.Where(i => Time.time >= i.due - 1e-4f).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(call)) continue;
                if (call.repeat > 0) call.due += call.repeat; else invokes.Remove(call);
                // A name with no matching method is skipped silently, because Call returns false.
                // Unity logs an error that the invoked method couldn't be called.
                if (!call.target.destroyed) Call(call.target, call.method, null);
            }
        }

        // ---- scenes ----
        internal static void LoadScene(string name) { pendingScene = name; }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            // The whole load happens at the end of the current Step, and progress goes from 0
            // straight to 1, or stops at 0.9 while allowSceneActivation is false. Unity loads over
            // later frames and reports growing progress.
            pendingOperation = new AsyncOperation();
            pendingScene = name;
            return pendingOperation;
        }

        /// <summary>
        /// Any name gives a valid Scene here, with its registration index as build index, or -1 if
        /// it is not registered. Unity's GetSceneByName returns an invalid Scene for a scene that
        /// is not loaded.
        /// </summary>
        internal static Scene SceneByName(string name) => name == ActiveScene.name ? ActiveScene : new Scene(name, sceneOrder.IndexOf(name));

        static void FinishSceneLoad()
        {
            if (pendingScene == null) return;
            if (pendingOperation != null && !pendingOperation.allowSceneActivation) { pendingOperation.progress = 0.9f; return; }
            string name = pendingScene;
            var op = pendingOperation;
            pendingScene = null; pendingOperation = null;
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (var go in objects.Where(g => !g.destroyed && g.transform.parent == null && g.scene.name != DontDestroyScene.name).ToList())
                DestroyNow(go);
            destroys.RemoveAll(d => d.obj == null);
            ActiveScene = new Scene(name, sceneOrder.IndexOf(name));
            SceneForNewObjects = ActiveScene;
            deferred++;
            try { Guard(build); } finally { deferred--; }
            foreach (var go in objects.Where(g => g.scene.name == name && g.transform.parent == null).ToList()) WakeTree(go);
            UnloadUnusedPrefabs();
            SceneManager.RaiseSceneLoaded(ActiveScene);
            if (op != null) { op.progress = 1; op.isDone = true; }
        }

        // ---- the frame ----
        /// <summary>Runs one frame: starts, fixed steps with physics, updates, coroutines, invokes, late updates, destroys, scene load.</summary>
        public static void Step()
        {
            // Every frame lasts exactly FrameTime, unlike Unity, where frame length follows the
            // real frame rate. At timeScale 1 this gives one FixedUpdate per frame. At timeScale
            // 0.5, deltaTime is 0.01, so the accumulator reaches 0.02 and runs FixedUpdate only
            // every second frame.
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= FrameTime - 1e-5f)
            {
                fixedAccumulator -= FrameTime;
                // During FixedUpdate, Time.deltaTime keeps the frame's scaled value, for example
                // 0.01 at timeScale 0.5. Unity returns fixedDeltaTime there instead.
                Broadcast("FixedUpdate");
                Guard(() => Physics2D.Step(FrameTime));
            }
            Broadcast("Update");
            FrameContext.Instance.Drain();
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroys.Where(d => Time.time >= d.time - 1e-4f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            FinishSceneLoad();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Clears every object, scene and timer, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); prefabs.Clear(); prefabBuilders.Clear();
            scenes.Clear(); sceneOrder.Clear(); pendingScene = null; pendingOperation = null; QuitRequested = false;
            Time.Reset(); fixedAccumulator = 0; SceneManager.ClearHandlers(); Input.Reset();
            ActiveScene = new Scene("", -1); SceneForNewObjects = ActiveScene;
        }
    }

    /// <summary>As Unity's: an await in game code resumes on the main thread, during the next frame.</summary>
    sealed class FrameContext : System.Threading.SynchronizationContext
    {
        public static readonly FrameContext Instance = new FrameContext();
        readonly System.Collections.Concurrent.ConcurrentQueue<(System.Threading.SendOrPostCallback, object)> queue = new System.Collections.Concurrent.ConcurrentQueue<(System.Threading.SendOrPostCallback, object)>();
        public override void Post(System.Threading.SendOrPostCallback d, object state) { queue.Enqueue((d, state)); }
        public override void Send(System.Threading.SendOrPostCallback d, object state) { d(state); }
        public void Drain()
        {
            int n = queue.Count;
            while (n-- > 0 && queue.TryDequeue(out var work)) Engine.GuardPublic(() => work.Item1(work.Item2));
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float waitStart, waitStartUnscaled;
        internal int waitFrame;
        internal bool done;
    }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
