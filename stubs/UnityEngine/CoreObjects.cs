// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Scene objects, their components and message sending are kept in memory. Each GameObject owns
    /// a Transform and a component list, and adding a MonoBehaviour to an object that is active in
    /// the hierarchy runs its Awake and then its OnEnable. A destroyed object compares equal to
    /// null. Placeholder objects stand in for missing content and may create blank components when
    /// these are asked for. SendMessage and BroadcastMessage find their receivers by reflection and
    /// log an error when none is found and a receiver is required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        string ownName = "";
        internal bool destroyed;
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => ownName;
        internal virtual void SetName(string v) { ownName = v; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);

        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add((obj, Time.t)); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public void SendMessage(string m) => go.SendMessage(m);
        public void SendMessage(string m, object v) => go.SendMessage(m, v);
        public void SendMessage(string m, SendMessageOptions o) => go.SendMessage(m, o);
        public void SendMessage(string m, object v, SendMessageOptions o) => go.SendMessage(m, v, o);
        public void BroadcastMessage(string m) => go.BroadcastMessage(m);
        public void BroadcastMessage(string m, object v) => go.BroadcastMessage(m, v);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && !destroyed)
                {
                    if (value) mb.EnableNow(); else mb.DisableNow();
                }
            }
        }
        internal void SetEnabledRaw(bool v) { isEnabled = v; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, running;

        internal bool addedByCode;
        internal void AwakeAndEnable()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Engine.CallHook(this, "Awake"); if (addedByCode) go.ownCodeAdded = true; }
            if (enabled && !running && !destroyed && go.activeInHierarchy) EnableNow();
        }
        internal void EnableNow() { if (running) return; running = true; Engine.CallHook(this, "OnEnable"); }
        internal void DisableNow() { if (!running) return; running = false; Engine.CallHook(this, "OnDisable"); }

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Begin(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value, true);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            ParameterInfo[] ps = m.GetParameters();
            object r = m.Invoke(this, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            return r is IEnumerator e ? Coroutine.Begin(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.Stop(); }
        public void StopCoroutine(IEnumerator routine) { if (routine == null) return; foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.root == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.t + time });
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform tr;
        bool selfActive = true;
        internal bool wasActive;          // activeInHierarchy as last propagated
        internal bool isAsset;            // loaded asset or a clone being built: not part of the scene
        internal bool placeholder;        // stands in for missing scene/prefab content
        internal bool ownCodeAdded;       // the project's code added a behaviour of its own
        public string tag = "Untagged";
        public int layer;
        string goName;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            goName = name; isAsset = asset;
            tr = new Transform(); tr.go = this; this.components.Add(tr);
            Engine.objects.Add(this);
            wasActive = activeInHierarchy;
        }
        internal override string GetName() => goName;
        internal override void SetName(string v) { goName = v; }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parent)
                    if (!t.go.selfActive || t.go.isAsset || t.go.destroyed) return false;
                return true;
            }
        }
        public bool CompareTag(string t) => tag == t;
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.Propagate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            Component c = AddInternal(type, true);   // its Awake still finds the blanks a missing prefab would carry
            if (!Engine.IsProjectType(type)) return c;
            if (c is MonoBehaviour mb && !mb.awoken) mb.addedByCode = true;   // counted once its Awake has run
            else ownCodeAdded = true;
            return c;
        }
        internal Component AddInternal(Type type, bool activate)
        {
            if (type == typeof(Transform)) return tr;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Collider col) PhysicsShapes.colliders.Add(col);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activate && activeInHierarchy) mb.AwakeAndEnable();
            }
            return c;
        }

        /// <summary>
        /// Unity's GetComponent gives null when nothing matches and never adds a component, whereas
        /// here a placeholder object can get a new one created on request.
        /// </summary>
        Component Lookup(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // A prefab keeps its outside components (A* modifiers, animators, colliders...) whatever own code is added.
            if (placeholder && !(ownCodeAdded && Engine.IsProjectType(type)) && typeof(Component).IsAssignableFrom(type) && Engine.Concrete(type) is Type ct) return AddInternal(ct, true);
            return null;
        }
        public T GetComponent<T>() => (T)(object)Lookup(typeof(T));
        public Component GetComponent(Type type) => Lookup(type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(tr, list, includeInactive);
            if (list.Count == 0 && Lookup(typeof(T)) is T blank) list.Add(blank);   // a placeholder carries a blank one
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list, bool inactive)
        {
            if (!inactive && !t.go.activeInHierarchy) return;
            foreach (Component c in t.go.components) if (!c.destroyed && c is T x) list.Add(x);
            foreach (Transform ch in t.children.ToArray()) Collect(ch, list, inactive);
        }
        internal T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
                foreach (Component c in t.go.components) if (!c.destroyed && c is T x) return x;
            return default;
        }

        public void SendMessage(string m) => Messages.Send(this, m, null, false, SendMessageOptions.RequireReceiver, 0);
        public void SendMessage(string m, object v) => Messages.Send(this, m, v, true, SendMessageOptions.RequireReceiver, 0);
        public void SendMessage(string m, SendMessageOptions o) => Messages.Send(this, m, null, false, o, 0);
        public void SendMessage(string m, object v, SendMessageOptions o) => Messages.Send(this, m, v, true, o, 0);
        public void BroadcastMessage(string m) => Messages.Send(this, m, null, false, SendMessageOptions.RequireReceiver, 1);
        public void BroadcastMessage(string m, object v) => Messages.Send(this, m, v, true, SendMessageOptions.RequireReceiver, 1);

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject g in Engine.objects.ToArray())
                {
                    if (g.tr.parent != null || g.name != parts[0] || !g.activeInHierarchy) continue;
                    Transform t = g.tr.FindExisting(string.Join("/", parts.Skip(1)));
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            foreach (GameObject g in Engine.objects) if (g.goName == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    static class Messages
    {
        internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions opt, int mode)
        {
            var targets = new List<GameObject>();
            if (mode == 1) { foreach (Transform t in g.GetComponentsInChildren<Transform>(false)) targets.Add(t.go); }
            else targets.Add(g);
            bool received = false;
            foreach (GameObject tg in targets)
            {
                if (!tg.activeInHierarchy) continue;
                foreach (Component c in tg.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                    MethodInfo m = Engine.FindMethod(c.GetType(), name, hasValue ? value : null, hasValue);
                    if (m == null) continue;
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                    try
                    {
                        object r = m.Invoke(mb, args);
                        if (r is IEnumerator e) mb.StartCoroutine(e);
                    }
                    catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
                }
            }
            if (!received && opt == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
