// Stand-in for the Unity engine's core (namespace UnityEngine): objects, components, transforms, and in Host
// the frame loop, scene loads and triggers that the engine runs. Only the members that the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null && Dead(b)) || (b is null && Dead(a));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => Host.doomed.Add(o);
        public static void DontDestroyOnLoad(Object o) => ((o as GameObject) ?? ((Component)o).gameObject).keep = true;
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, (Vector3?)position);

        static T Instantiate<T>(T original, Vector3? position) where T : Object
        {
            GameObject source = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, map);
            copy.name += "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            foreach (Object o in map.Values) Host.Remap(o as Component, map);
            foreach (GameObject g in copy.Tree()) Host.Wake(g);
            return (T)map[original];
        }

        /// <summary>
        /// This is a shallow copy, so fields holding lists or arrays of non-engine values stay
        /// shared with the original, whereas Unity's Instantiate gives the copy its own serialized
        /// values.
        /// </summary>
        internal virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        public bool enabled = true;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<Routine> routines = new List<Routine>();
        List<(float time, string method)> invokes = new List<(float, string)>();

        public void StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Find(GetType(), methodName).Invoke(this, null), methodName);

        void StartCoroutine(IEnumerator routine, string methodName)
        {
            var r = new Routine { e = routine, name = methodName };
            if (r.Step()) routines.Add(r);
        }

        // As in the engine, stops only the coroutines started by that method name.
        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);
        public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

        internal void Tick()
        {
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                Host.Call(this, i.method);
            }
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && !r.Step()) routines.Remove(r);
            }
        }

        internal override Object Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            c.awoken = c.started = false;
            c.routines = new List<Routine>();
            c.invokes = new List<(float, string)>();
            return c;
        }

        class Routine
        {
            public IEnumerator e;
            public string name;
            Func<bool> wait;

            public bool Step()
            {
                if (wait != null && wait()) return true;
                try
                {
                    if (!e.MoveNext()) return false;
                }
                catch (Exception x)
                {
                    Host.Print("exception: " + x);
                    return false;
                }
                if (e.Current is WaitForSeconds w)
                {
                    float until = Time.time + w.seconds;
                    wait = () => Time.time < until;
                }
                else if (e.Current is CustomYieldInstruction c) wait = () => c.keepWaiting;
                else wait = null;
                return true;
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, keep;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity, which calls it on each enabled
        /// script in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) foreach (GameObject g in Tree()) Host.Wake(g);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// A method that no script has is skipped silently here, whereas Unity's default
        /// RequireReceiver logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Host.Call(b, methodName, value);
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var c = transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            c.tag = tag;
            c.active = active;
            map[this] = c;
            map[transform] = c.transform;
            c.transform.localPosition = transform.localPosition;
            c.transform.localScale = transform.localScale;
            c.transform.SetParent(parent, false);
            foreach (Component k in components.Where(k => !(k is Transform)))
            {
                var n = (Component)k.Copy();
                n.gameObject = c;
                c.components.Add(n);
                map[k] = n;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneTree(c.transform, map);
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>
        /// Rotation is ignored: the position is the parent's position plus the local position
        /// scaled by the parent's lossy scale, whereas Unity also applies the parents' rotations.
        /// For example, a parent at (0,0,10) with scale 2 and a local position of (1,0,0) give
        /// (2,0,10).
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 d = value - parent.position, s = parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            // Only the position is kept; Unity with worldPositionStays also keeps the world
            // rotation and scale.
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Moves along world axes; Unity's Translate defaults to the object's own axes, which match
        /// only while the object is unrotated.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }

    public class RectTransform : Transform { }

    /// <summary>The engine's part: the objects, the scenes and the frame loop.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static object nextScene;
        static bool loading;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>Where Debug.Log, scene loads, addresses, sounds and ads print.</summary>
        public static Action<string> Print = Console.WriteLine;
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        internal static void Load(object scene) => nextScene = scene;

        /// <summary>Builds a prefab: an object kept out of the scene until it is instantiated.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            loading = true;
            GameObject go = build();
            loading = false;
            objects.RemoveAll(g => go.Tree().Contains(g));
            return go;
        }

        public static IEnumerable<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame()
        {
            long end = clock.ElapsedMilliseconds + 16;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            }
            Triggers();
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) b.Tick();
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            foreach (Object o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (nextScene != null) LoadNow();
            Input.Next();
            Time.time += Time.deltaTime;
            // Frames keep to 60 a second of real time, so that replies from the network come in between.
            System.Threading.Thread.Sleep((int)Math.Max(0, end - clock.ElapsedMilliseconds));
        }

        /// <summary>Sends a message the host gives, such as OnApplicationQuit or OnApplicationPause, to every script.</summary>
        public static void Broadcast(string methodName, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours()) Call(b, methodName, args);
        }

        static void LoadNow()
        {
            var scene = nextScene is int i ? scenes[i] : scenes.First(s => s.name == (string)nextScene);
            nextScene = null;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(g);
            Print("scene: " + scene.name);
            int first = objects.Count;
            loading = true;
            scene.build();
            loading = false;
            foreach (GameObject g in objects.Skip(first).ToList()) Wake(g);
        }

        static void Kill(Object o)
        {
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Tree().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                go.transform.parent = null;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy || !objects.Contains(g)) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled) Call(b, "OnEnable");
            }
        }

        /// <summary>Points a copy's references to parts of the original at the matching parts of the copy.</summary>
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields that hold an engine object or an array of them are remapped; references
            // inside a List keep pointing at the original, whereas Unity remaps serialized lists
            // too.
            for (Type t = c?.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is Object[] a)
                    {
                        var copy = (Object[])a.Clone();
                        for (int k = 0; k < copy.Length; k++) if (copy[k] is Object e && map.TryGetValue(e, out Object m)) copy[k] = m;
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a script's method by name, as the engine calls Update or a message; an exception is printed.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null || b.destroyed) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException x)
            {
                Print("exception: " + x.InnerException);
            }
        }

        /// <summary>
        /// Any two overlapping enabled colliders raise messages here, with no isTrigger or
        /// Rigidbody check, and OnTriggerExit is never sent; Unity needs a trigger and a Rigidbody,
        /// and it sends Exit when contact ends.
        /// </summary>
        static void Triggers()
        {
            var colliders = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                var scripts = a.gameObject.components.OfType<MonoBehaviour>().Where(b => Find(b.GetType(), "OnTriggerEnter") != null).ToList();
                if (scripts.Count == 0) continue;
                foreach (Collider b in colliders.Where(b => b != a && a.Overlaps(b)))
                {
                    string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    now.Add((a, b));
                    foreach (MonoBehaviour s in scripts) if (s.isActiveAndEnabled) Call(s, message, b);
                }
            }
            touching = now;
        }
    }
}
