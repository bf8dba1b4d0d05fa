// Stand-in for Unity's player loop: Time, coroutines and yield instructions, Invoke, destruction, and the
// driver that the program's start uses to run frames and feed input (PlayerLoopDriver).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// PlayerLoopDriver runs frames one at a time through Engine.Frame. Each frame advances Time by
    /// a fixed 1/60 s, scaled by timeScale, and steps input and physics. It then calls Start on
    /// behaviours not yet started, Update, due Invokes, ready coroutines, LateUpdate and OnGUI, and
    /// last carries out the destructions whose time has come. A coroutine keeps a stack of
    /// enumerators, so a yielded IEnumerator runs nested inside it. It also records what it waits
    /// on and the frame it yielded in, so a yield of null or a WaitForSeconds resumes no earlier
    /// than the next frame. Reset empties Engine's shared static lists and resets Time.
    /// </summary>
    public static class Time
    {
        internal const float Step = 1f / 60f;
        internal static double t, ut;     // accumulated in double so that n frames make n/60 s without drift
        static float scale = 1f;
        /// <summary>
        /// Here deltaTime is always 1/60 s times timeScale and unscaledDeltaTime is always 1/60 s,
        /// while Unity measures both from the real length of each frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = Step;
        public static float unscaledDeltaTime { get; internal set; } = Step;
        public static float time => (float)t;
        internal static int frameCount;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        internal static bool Reached(double when, double now) => now >= when - 1e-6;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        double until = -1;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.ut + seconds;
                if (!Time.Reached(until, Time.ut)) return true;
                until = -1; return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal double waitUntil;
        internal bool done;

        internal static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = name };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }
        internal void Stop() { done = true; stack.Clear(); }

        internal bool Ready()
        {
            switch (wait)
            {
                case Coroutine other: return other.done;
                case WaitForSeconds ws: return Time.frameCount > waitFrame && Time.Reached(waitUntil, Time.t);
                case CustomYieldInstruction cy: return Time.frameCount > waitFrame && !cy.keepWaiting;
                default: return Time.frameCount > waitFrame;
            }
        }

        internal void Advance()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (y is Coroutine co && co.done) continue;
                wait = y; waitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) waitUntil = Time.t + ws.seconds;
                return;
            }
            done = true;
        }
    }

    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal class Invocation { public MonoBehaviour owner; public string method; public double due; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> hooks = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsProjectType(Type t) => t.Assembly != typeof(Engine).Assembly;

        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
        internal static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t;
            if (!concrete.TryGetValue(t, out Type c))
                concrete[t] = c = SafeTypes(t.Assembly).FirstOrDefault(x => !x.IsAbstract && t.IsAssignableFrom(x) && x.GetConstructor(Type.EmptyTypes) != null);
            return c;
        }
        static Type[] SafeTypes(Assembly a) { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } }

        // A parameterless method of that name, public or private, own or inherited, most-derived first.
        static MethodInfo Hook(Type type, string name)
        {
            if (hooks.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            hooks[(type, name)] = m;
            return m;
        }
        internal static void CallHook(MonoBehaviour b, string name)
        {
            MethodInfo m = Hook(b.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator e && name == "Start") b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        // The receiver for a message or a coroutine by name: among methods with at most one parameter,
        // one whose parameter fits the value, else one without parameters.
        static readonly Dictionary<(Type, string, Type, bool), MethodInfo> found = new Dictionary<(Type, string, Type, bool), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
        {
            var key = (type, name, value?.GetType(), hasValue);
            if (!found.TryGetValue(key, out MethodInfo m)) found[key] = m = Search(type, name, value, hasValue);
            return m;
        }
        static MethodInfo Search(Type type, string name, object value, bool hasValue)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(All).Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).ToArray();
                if (ms.Length == 0) continue;
                MethodInfo fit = null, none = null, any = null;
                foreach (MethodInfo x in ms)
                {
                    ParameterInfo[] ps = x.GetParameters();
                    if (ps.Length == 0) { none = x; continue; }
                    any = any ?? x;
                    Type pt = ps[0].ParameterType;
                    if (value != null ? pt.IsInstanceOfType(value) : !pt.IsValueType) fit = fit ?? x;
                }
                if (hasValue && value != null) return fit ?? none;
                return none ?? fit ?? any;
            }
            return null;
        }

        // Runs Awake/OnEnable or OnDisable (and stops coroutines) wherever activeInHierarchy changed under g.
        internal static void Propagate(GameObject g)
        {
            if (g == null) return;
            bool now = g.activeInHierarchy;
            if (now != g.wasActive)
            {
                g.wasActive = now;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now) mb.AwakeAndEnable();
                    else
                    {
                        mb.DisableNow();
                        foreach (Coroutine co in coroutines) if (co.owner == mb) co.Stop();
                    }
                }
            }
            foreach (Transform ch in g.transform.children.ToArray()) Propagate(ch.go);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform ch in g.transform.children.ToArray()) DestroyNow(ch.go);
                foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                g.transform.DetachRaw();
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.go);
                else { DestroyComponent(c); c.go?.components.Remove(c); }
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.DisableNow();
                foreach (Coroutine co in coroutines) if (co.owner == mb) co.Stop();
                invokes.RemoveAll(i => i.owner == mb);
                if (mb.awoken) CallHook(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            if (c is Collider col) PhysicsShapes.colliders.Remove(col);
            c.destroyed = true;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.running && b.go != null && b.go.activeInHierarchy;

        static void Phase(string hook)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Hook(b.GetType(), hook) != null && Runs(b)) CallHook(b, hook);
        }

        /// <summary>
        /// Each frame calls Start, Update, LateUpdate and OnGUI but never FixedUpdate, which Unity
        /// calls on its fixed timestep. OnGUI is called once per frame here, while Unity calls it
        /// once per GUI event, so several times a frame.
        /// </summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Time.Step;
            Time.deltaTime = Time.Step * Time.timeScale;
            Time.t += (double)Time.Step * Time.timeScale;
            Time.ut += Time.Step;
            Input.BeginFrame();
            PhysicsShapes.Step();

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && Runs(b)) { b.started = true; CallHook(b, "Start"); }
            Phase("Update");

            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || !Time.Reached(inv.due, Time.t)) continue;
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                MethodInfo m = Hook(inv.owner.GetType(), inv.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                try { m.Invoke(inv.owner, null); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready()) c.Advance();
            coroutines.RemoveAll(c => c.done);

            Phase("LateUpdate");
            Phase("OnGUI");

            foreach (var d in destroyQueue.ToArray())
                if (Time.Reached(d.due, Time.t)) { destroyQueue.Remove(d); DestroyNow(d.obj); }
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); invokes.Clear();
            Time.t = Time.ut = 0; Time.frameCount = 0; Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = Time.Step;
            Input.Clear(); Resources.Clear(); PhysicsShapes.Clear(); PlayerPrefs.Clear(); Application.Clear();
        }
    }

    // What the program's start uses to run the engine stand-in.
    public static class PlayerLoopDriver
    {
        public static void Frame() => Engine.Frame();
        public static void Run(float seconds) { int n = Math.Max(1, (int)Math.Round(seconds / Time.Step)); for (int i = 0; i < n; i++) Engine.Frame(); }
        public static void PressKey(KeyCode key) => Input.Queue(key, true);
        public static void ReleaseKey(KeyCode key) => Input.Queue(key, false);
        public static void PressMouse(int button) => Input.Queue(KeyCode.Mouse0 + button, true);
        public static void ReleaseMouse(int button) => Input.Queue(KeyCode.Mouse0 + button, false);
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetDataPath(string path) => Application.SetDataPath(path);
        public static bool QuitRequested => Application.quitRequested;
        public static void Reset() => Engine.Reset();
    }
}
