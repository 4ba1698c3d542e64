// Stand-in for the Unity engine (UnityEngine.dll), which cannot be had here. It has no renderer
// and no audio device: it keeps the state that the game's scripts set and read (objects,
// components, transforms, colliders, UI values) and runs the frame loop that calls them.
// Only the members that the scripts, the start (Play) and the tests use are written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// This stub answers the bare name, while Unity's ToString adds the object's type in
        /// brackets after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Clones the whole object tree; a component clones its object and answers its counterpart.</summary>
        public static Object Instantiate(Object original)
        {
            var go = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var clone = Cloner.CloneTree(go, map);
            clone.name = go.name + "(Clone)";
            Engine.Activate(clone.transform);
            return map[original];
        }

        public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
        /// <summary>
        /// This does nothing in the stub, so Engine.Reset destroys these objects along with the
        /// rest, whereas Unity keeps an object marked this way alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !activeInHierarchy) Engine.Deactivate(transform);
            else if (!was && activeInHierarchy) Engine.Activate(transform);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (!Engine.loading && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        /// <summary>
        /// Any string compares here, while Unity reports an error for a tag that is not defined in
        /// its tag settings.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // This matches only the whole name, while Unity's GameObject.Find also takes a
            // slash-separated path through the hierarchy.
            foreach (var go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public bool CompareTag(string t) { return go.tag == t; }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && mb.awoken)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in Engine.coroutines)
                if (co.owner == this && co.name == methodName) co.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal double until;
        internal int readyFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 localPos, localEuler, localScl = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Rotation about z in degrees, composed through the parents (a 2D game).</summary>
        float worldAngle { get { return localEuler.z + (parentTransform == null ? 0 : parentTransform.worldAngle); } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScl;
                var p = parentTransform.lossyScale;
                return new Vector3(localScl.x * p.x, localScl.y * p.y, localScl.z * p.z);
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            var s = lossyScale;
            return position + Rotate(new Vector3(p.x * s.x, p.y * s.y, p.z * s.z), worldAngle);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Rotate(p - position, -worldAngle);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            var angle = worldAngle;
            var scale = lossyScale;
            bool was = go.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                localEuler.z = angle - (p == null ? 0 : p.worldAngle);
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was && !go.activeInHierarchy) Engine.Deactivate(this);
            else if (!was && go.activeInHierarchy) Engine.Activate(this);
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : Rotate(translation, worldAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Only the sign of axis.z is read, so every turn is about z, whereas Unity turns about
            // whatever axis is given.
            float a = axis.z >= 0 ? angle : -angle;
            position = point + Rotate(position - point, a);
            localEuler.z += a;
        }

        /// <summary>Walks the children by name, a path segment a level.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    /// <summary>Clones object trees for Instantiate: serialized fields copied, tree references remapped.</summary>
    static class Cloner
    {
        public static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            bool wasLoading = Engine.loading;
            Engine.loading = true;
            var root = CloneObject(src, map, pairs, null);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            Engine.loading = wasLoading;
            return root;
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs, Transform parent)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children.ToArray())
                CloneObject(child.gameObject, map, pairs, go.transform);
            return go;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.Attributes.HasFlag(FieldAttributes.NotSerialized)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }

    /// <summary>
    /// The frame loop that Unity would run: lifecycle calls by name, coroutines, triggers, deferred
    /// destruction. Not part of Unity's API: the start and the tests drive it.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> toDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        internal static int frame { get; private set; }

        /// <summary>Exceptions thrown by the scripts; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Objects made from now on get no lifecycle calls until Load.</summary>
        public static void BeginLoad() { loading = true; }

        /// <summary>Awake and OnEnable for every component in active objects, in creation order.</summary>
        public static void Load()
        {
            loading = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed && c.gameObject.activeInHierarchy && !mb.awoken) Wake(mb);
        }

        /// <summary>Destroys everything and resets time and input, for a new scene.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Physics.overlaps.Clear();
            Exceptions.Clear();
            Time.Reset();
            Input.Reset();
            frame = 0;
            loading = false;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (cand.Name == name) { m = cand; break; }
            return methods[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            Guard(() => m.Invoke(mb, m.GetParameters().Length == 0 ? null : args));
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
                Exceptions.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void Walk(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (var c in t.children.ToArray())
                if (c.gameObject.activeSelf) Walk(c, into);
        }

        internal static void Activate(Transform t)
        {
            if (loading || !t.gameObject.activeInHierarchy) return;
            var list = new List<GameObject>();
            Walk(t, list);
            foreach (var go in list)
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && go.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(Transform t)
        {
            if (loading) return;
            var list = new List<GameObject>();
            Walk(t, list);
            foreach (var go in list)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken) Sleep(mb);
        }

        static void Sleep(MonoBehaviour mb)
        {
            foreach (var co in coroutines)
                if (co.owner == mb) co.done = true;
            if (mb.enabled) Call(mb, "OnDisable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { co.done = true; return; }
            // Only WaitForSeconds is honoured: a yielded nested IEnumerator or Coroutine waits
            // just one frame here, whereas Unity waits until that routine has finished.
            if (co.routine.Current is WaitForSeconds w) co.until = Time.timeAsDouble + w.seconds;
            else co.until = 0;
            co.readyFrame = frame + 1;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null) toDestroy.Add((obj, Time.timeAsDouble + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go.transform);
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && c.gameObject.activeInHierarchy) Sleep(mb);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>OnDestroy for a behaviour that has awoken, then the component is gone.</summary>
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
            c.destroyed = true;
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        /// <summary>One frame of 1/60 s of game time, scaled by Time.timeScale.</summary>
        public static void Step()
        {
            frame++;
            Time.Advance(FrameTime);
            Input.BeginFrame();
            Physics.UpdateTriggers();
            var snapshot = components.ToArray();
            foreach (var c in snapshot)
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (var c in snapshot)
                if (c is MonoBehaviour mb && mb.started && Live(mb)) Call(mb, "Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || frame < co.readyFrame || Time.timeAsDouble < co.until) continue;
                Resume(co);
            }
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
            foreach (var c in snapshot)
                if (c is MonoBehaviour mb && mb.started && Live(mb)) Call(mb, "LateUpdate");
            foreach (var d in toDestroy.ToArray())
                if (d.at <= Time.timeAsDouble)
                {
                    toDestroy.Remove(d);
                    DestroyNow(d.obj);
                }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(o => o.destroyed);
        }

        /// <summary>Runs whole frames for that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Step();
        }
    }
}
