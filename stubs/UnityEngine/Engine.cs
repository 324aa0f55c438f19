// Part of the engine stand-in (UnityEngine): the frame loop (Engine.Step), lifecycle calls, coroutines and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Wait kind;
        internal object on;
        internal double at;
        internal int frame;
        internal List<Coroutine> waiters;
    }

    internal enum Wait { Frame, Seconds, Fixed, End, Child, Operation }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    // Unity's part: one call of Step is one frame. Game time moves only here.
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        internal static string pendingLevel;
        internal static double now;
        internal static int frame;

        public static bool InFrame { get; private set; }
        // Exceptions thrown by the game's code inside lifecycle calls and coroutines: logged, kept here, not rethrown.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IEnumerable<GameObject> AllObjects() => Live();

        internal static GameObject[] Live() => objects.FindAll(g => !g.destroyed).ToArray();

        internal static void Register(GameObject g) { g.registered = true; objects.Add(g); }

        // Game code reacts to finished tasks with ContinueWith; under this scheduler those continuations
        // run at once on the engine's thread, as Unity's main-thread dispatch would, so runs repeat.
        sealed class MainThreadScheduler : TaskScheduler
        {
            protected override void QueueTask(Task task) => TryExecuteTask(task);
            protected override bool TryExecuteTaskInline(Task task, bool queued) => TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() => Array.Empty<Task>();
        }
        static readonly TaskScheduler mainThread = new MainThreadScheduler();

        // Runs game code (a frame, or what a button or a test calls) on the engine's thread.
        public static void Run(Action action) =>
            Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, mainThread).GetAwaiter().GetResult();

        public static void Step(float seconds) => Run(() => Frame(seconds));

        static void Frame(float seconds)
        {
            if (InFrame) throw new InvalidOperationException("Engine.Step called inside a frame");
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            frame++;
            if (pendingLevel != null) LoadLevel();
            InFrame = true;
            try
            {
                foreach (var mb in Behaviours()) Sync(mb, true);
                var list = Behaviours();
                foreach (var mb in list) if (mb && mb.onEnabled && !mb.started) Begin(mb);
                // FixedUpdate and the WaitForFixedUpdate resume run exactly once per Step,
                // whatever the seconds or timeScale, and Time.deltaTime keeps the frame's value
                // inside FixedUpdate; Unity runs FixedUpdate zero or more times per frame on a
                // fixed step, runs none while timeScale is 0, and returns fixedDeltaTime there.
                foreach (var mb in list) Tick(mb, 3);
                Resume(Wait.Fixed);
                foreach (var mb in list) Tick(mb, 4);
                Resume(Wait.Frame);
                foreach (var mb in list) Tick(mb, 5);
                Resume(Wait.End);
                for (int guard = 0; guard < 100 && pendingDestroy.Count > 0; guard++)
                {
                    var due = pendingDestroy.ToArray();
                    pendingDestroy.Clear();
                    foreach (var o in due) DestroyNow(o);
                }
            }
            finally { InFrame = false; }
        }

        // Destroys every object at once and puts time, loads and coroutines back to the start.
        public static void Reset()
        {
            InFrame = false;
            foreach (var g in Live()) if (g.transform.parentField == null) DestroyNow(g);
            pendingLevel = null;
            pendingOps.Clear();
            pendingDestroy.Clear();
            objects.Clear();
            coroutines.Clear();
            now = 0; frame = 0;
            Time.deltaTime = 0; Time.timeScale = 1f;
            Application.loadedLevelName = "";
            Resources.ClearCache();
            Exceptions.Clear();
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingLevel = name;
            if (op != null) pendingOps.Add(op);
        }

        static void LoadLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (var g in Live()) if (g.transform.parentField == null && !g.ddol) DestroyNow(g);
            Application.loadedLevelName = name;
            try { Application.SceneLoader?.Invoke(name); }
            catch (Exception e) { Report(e); }
            foreach (var op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var r = new List<MonoBehaviour>();
            foreach (var g in Live()) foreach (var c in g.components) if (c is MonoBehaviour mb) r.Add(mb);
            return r;
        }

        // ---- lifecycle ----
        static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<Type, MethodInfo[]> methods = new Dictionary<Type, MethodInfo[]>();

        internal static MethodInfo FindMethod(Type t, string name, bool oneArgAllowed)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethod && (m.GetParameters().Length == 0 || oneArgAllowed && m.GetParameters().Length == 1)) return m;
            return null;
        }

        /// <summary>
        /// Only the eight messages named in the list above are ever called by the frame loop. Unity
        /// also sends others, such as OnGUI, OnApplicationQuit and the collision and trigger
        /// messages, which never arrive here.
        /// </summary>
        static object Call(MonoBehaviour mb, int which)
        {
            var t = mb.GetType();
            if (!methods.TryGetValue(t, out var ms))
            {
                ms = Array.ConvertAll(names, n => FindMethod(t, n, false));
                methods[t] = ms;
            }
            return ms[which] == null ? null : Invoke(mb, ms[which], null);
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
            return null;
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            string at = e.StackTrace?.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")"));
        }

        // Brings a behaviour to the state its object and its enabled flag ask for. Awake (and the OnEnable
        // after it) waits for the next frame unless allowAwake; OnEnable/OnDisable of an awoken one happen at once.
        internal static void Sync(MonoBehaviour mb, bool allowAwake)
        {
            if (mb.destroyed || mb.go.dying) return;
            var g = mb.go;
            if (g.activeInHierarchy)
            {
                if (!mb.awoken)
                {
                    // Outside a frame, for example when a test or button adds a component or
                    // activates an object through Run, Awake and OnEnable wait until the next
                    // Step. Unity runs them inside AddComponent or SetActive before that call
                    // returns.
                    if (!allowAwake) return;
                    mb.awoken = true;
                    Call(mb, 0);
                    if (mb.destroyed || !g.activeInHierarchy) return;
                }
                if (mb.enabledField && !mb.onEnabled) { mb.onEnabled = true; Call(mb, 1); }
                else if (!mb.enabledField && mb.onEnabled) { mb.onEnabled = false; Call(mb, 6); }
            }
            else
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, 6); }
                StopCoroutines(mb);
            }
        }

        internal static void Activated(GameObject root, bool allowAwake)
        {
            var all = new List<GameObject>();
            root.Collect(all, true);
            foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) Sync(mb, allowAwake);
        }

        static void Begin(MonoBehaviour mb)
        {
            mb.started = true;
            if (Call(mb, 2) is IEnumerator e && mb.go.activeInHierarchy) StartCoroutine(mb, e);
        }

        static void Tick(MonoBehaviour mb, int which)
        {
            if (!mb || !mb.onEnabled) return;
            if (!mb.started) { Begin(mb); if (!mb || !mb.onEnabled) return; }
            Call(mb, which);
        }

        // ---- destruction ----
        // As in Unity, always at the end of the frame (the host runs one after each command).
        internal static void Destroy(Object obj)
        {
            if (obj) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                if (g.dying) return;
                var all = new List<GameObject>();
                g.Collect(all, true);
                foreach (var x in all) x.dying = true;
                foreach (var x in all) foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Call(mb, 6); }
                foreach (var x in all) foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, 7);
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
                }
                g.transform.parentField?.children.Remove(g.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, 6); }
                    if (mb.awoken) Call(mb, 7);
                    StopCoroutines(mb);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- finding ----
        internal static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in Live())
            {
                if (g.name != parts[0] || !g.activeInHierarchy || rooted && g.transform.parentField != null) continue;
                if (parts.Length == 1) return g;
                var t = g.transform.Find(parts[1]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (var t in all)
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)
                        && (found == null || t.FullName == name)) found = t;
            }
            if (found != null) types[name] = found;
            return found;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines) if (co.owner == (object)mb) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                if (co.waiters != null)
                    foreach (var w in co.waiters.ToArray()) if (!w.done && w.on == co && Alive(w)) Advance(w);
                return;
            }
            object y = co.routine.Current;
            co.frame = frame;
            co.on = y;
            switch (y)
            {
                case WaitForSeconds w: co.kind = Wait.Seconds; co.at = now + w.seconds; break;
                case WaitForFixedUpdate _: co.kind = Wait.Fixed; break;
                case WaitForEndOfFrame _: co.kind = Wait.End; break;
                case AsyncOperation _:
                case WWW _: co.kind = Wait.Operation; break;
                case IEnumerator e: WaitFor(co, StartCoroutine(co.owner, e)); break;
                case Coroutine c: WaitFor(co, c); break;
                default: co.kind = Wait.Frame; break;
            }
        }

        static void WaitFor(Coroutine co, Coroutine child)
        {
            co.on = child;
            if (child == null || child.done) { co.kind = Wait.Frame; return; }
            co.kind = Wait.Child;
            (child.waiters ??= new List<Coroutine>()).Add(co);
        }

        static bool Alive(Coroutine co) => co.owner && co.owner.go.activeInHierarchy;

        static bool Ready(Coroutine co, Wait phase)
        {
            switch (co.kind)
            {
                case Wait.Fixed: return phase == Wait.Fixed;
                case Wait.End: return phase == Wait.End;
            }
            if (phase != Wait.Frame || frame <= co.frame) return false;
            switch (co.kind)
            {
                case Wait.Seconds: return now + 1e-5 >= co.at;
                case Wait.Child: return ((Coroutine)co.on).done;
                case Wait.Operation: return co.on is AsyncOperation op ? op.isDone : ((WWW)co.on).isDone;
                default: return true;
            }
        }

        static void Resume(Wait phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Alive(co)) { co.done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
