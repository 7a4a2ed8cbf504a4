// Stand-in for the Unity engine, which is not rebuilt here: objects, components, the lifecycle, coroutines,
// Invoke, time, input, PlayerPrefs and scenes, with Engine, the host side that runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be destroyed in this stub; a component fails the cast, unlike
        /// Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object o) => Engine.doomed.Add((GameObject)o);
        /// <summary>
        /// This stub casts to GameObject, so passing a component throws, whereas Unity applies the
        /// call to the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).keep = true;
        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.name += "(Clone)";
            foreach (var (from, to) in copies)
                for (Type t = from.GetType(); to is Component && !(to is Transform) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(from);
                        // Every instance field is copied, private and unserialised ones included,
                        // and lists are shared with the original, unlike Unity, which copies only
                        // serialised fields and gives the clone its own lists.
                        f.SetValue(to, v is Object o && copies.TryGetValue(o, out Object c) ? c : v);
                    }
            if (copy.activeInHierarchy) copy.Changed(true);
            return copy;
        }

        static GameObject Copy(GameObject o, Dictionary<Object, Object> copies)
        {
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
            copies[o] = g;
            copies[o.transform] = g.transform;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localScale = o.transform.localScale;
            g.transform.rotation = o.transform.rotation;
            foreach (Component c in o.components)
                if (!(c is Transform)) copies[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform t in o.transform.children) Copy(t.gameObject, copies).transform.SetParent(g.transform, false);
            return g;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, keep, asset;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            // While a scene is being built, Awake waits until Engine.Load has finished the scene,
            // unlike Unity, which calls Awake inside AddComponent.
            if (!Engine.building && activeInHierarchy) c.Enable();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform t in transform.children) t.gameObject.Collect(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T c) return c;
            return default;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Changed(value);
        }

        // Awake and OnEnable, or OnDisable, for this object and the children that follow it.
        internal void Changed(bool on)
        {
            foreach (Component c in components.ToArray())
                if (on) c.Enable();
                else
                {
                    c.Call("OnDisable");
                    Engine.routines.RemoveAll(r => r.owner == c);
                }
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject.active) t.gameObject.Changed(on);
        }

        internal void Kill()
        {
            transform.SetParent(null);
            foreach (Component c in GetComponentsInChildren<Component>(true))
            {
                c.destroyed = c.gameObject.destroyed = true;
                Engine.objects.Remove(c.gameObject);
            }
        }

        public void SendMessage(string method, object value = null)
        {
            // A method that no component has is skipped silently, whereas Unity's default
            // SendMessage logs an error when there is no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Call(method, value);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
            if ((this as Behaviour)?.enabled != false) Call("OnEnable");
        }

        // Calls a method by name, as Unity calls the scripts' messages; a text argument is converted to the parameter's type.
        internal void Call(string method, object value = null)
        {
            MethodInfo m = Method(method);
            if (m == null) return;
            object[] args = m.GetParameters().Select(p => value is string s ? Convert.ChangeType(s, p.ParameterType, CultureInfo.InvariantCulture) : value).ToArray();
            Engine.Try(() => m.Invoke(this, args));
        }

        internal MethodInfo Method(string name)
        {
            if (!methods.TryGetValue((GetType(), name), out MethodInfo m))
                methods[(GetType(), name)] = m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => up; set => SetParent(value); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            up?.children.Remove(this);
            up = parent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

        public Vector3 position
        {
            // World position here ignores the parents' rotation and uses only their positions and
            // scales, unlike Unity, whose transforms rotate their children.
            get => up == null ? localPosition : up.position + Vector3.Scale(up.lossyScale, localPosition);
            set
            {
                if (up == null) localPosition = value;
                else
                {
                    Vector3 d = value - up.position, s = up.lossyScale;
                    localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
                }
            }
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        /// <summary>
        /// Only direct children are matched by name, whereas Unity's Transform.Find also takes a
        /// path such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(t => t.name == name);
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Begin(new Engine.Job { owner = this, routine = routine });

        public void StartCoroutine(string method) => Engine.Begin(new Engine.Job
        {
            owner = this,
            name = method,
            routine = (IEnumerator)Method(method).Invoke(this, null)
        });

        public void StopCoroutine(string method) => Engine.routines.RemoveAll(j => j.owner == this && j.name == method);
        public void Invoke(string method, float delay) => InvokeRepeating(method, delay, 0);
        public void InvokeRepeating(string method, float delay, float every) =>
            Engine.timers.Add(new Engine.Job { owner = this, name = method, due = Time.time + delay, every = every });
        public void CancelInvoke(string method) => Engine.timers.RemoveAll(j => j.owner == this && j.name == method);
        public static void print(object message) => Debug.Log(message);
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSeconds : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
        public override bool keepWaiting => Time.time < until;
    }

    public static class Time
    {
        /// <summary>
        /// Time advances only in Engine.Frame, by 1/60 s times timeScale per frame, unlike Unity,
        /// which measures the real frame time.
        /// </summary>
        public static float time, deltaTime, timeScale = 1;
    }

    public enum KeyCode { Space = 32 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool held, was;
        internal static Vector3 pointer;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// This stub never reports touches, unlike Unity on a touch screen.
        /// </summary>
        public static Touch[] touches => new Touch[0];
        /// <summary>
        /// The button number is ignored, so every button shares one state, unlike Unity, which
        /// tracks each button apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => held && !was;
        public static bool GetMouseButtonUp(int button) => was && !held;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held only in memory, only as ints, and are cleared by Engine.Start, unlike
        /// Unity, which saves them across runs.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// This only sets the flag that stops Engine.Run and Play's input loop, whereas Unity
        /// closes the player.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    // The host side, used by play/ and the tests: give the scenes by name, start the first, run frames, feed input.
    public static class Engine
    {
        internal class Job
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator routine;
            public float due, every;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
        internal static readonly List<Job> routines = new List<Job>(), timers = new List<Job>();
        internal static bool building;
        static Dictionary<string, Action> scenes;
        static string next;
        static double clock, fixedClock;
        internal const float FixedStep = 0.02f;
        public static bool quit;
        public static string scene;

        public static void Start(Dictionary<string, Action> all, string first)
        {
            foreach (GameObject g in objects.ToArray()) g.Kill();
            routines.Clear();
            timers.Clear();
            PlayerPrefs.values.Clear();
            SceneManager.Reset();
            clock = fixedClock = Time.time = 0;
            Time.timeScale = 1;
            quit = false;
            scenes = all;
            Load(first);
        }

        // A prefab is an asset: it is in no scene, so it is never updated, found or destroyed by a scene load.
        public static GameObject Prefab(GameObject g)
        {
            foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
            g.asset = true;
            return g;
        }

        public static void Mouse(bool held, float x, float y)
        {
            Input.held = held;
            Input.pointer = new Vector3(x, y);
        }

        public static void Key(KeyCode key) => Input.keys.Add(key);

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60;
            Time.time = (float)(clock += Time.deltaTime);
            while (fixedClock + FixedStep <= clock + 1e-6)
            {
                fixedClock += FixedStep;
                Starts();
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Starts();
            Each("Update");
            foreach (Animator a in Object.FindObjectsOfType<Animator>()) a.Step();
            foreach (Job j in timers.ToArray())
                if (j.due <= Time.time && timers.Contains(j))
                {
                    if (j.every > 0) j.due += j.every;
                    else timers.Remove(j);
                    if (j.owner) j.owner.Call(j.name);
                }
            foreach (Job j in routines.ToArray())
                if (routines.Contains(j) && !(j.routine.Current is CustomYieldInstruction y && y.keepWaiting)) Advance(j);
            Each("LateUpdate");
            foreach (ParticleSystem p in Object.FindObjectsOfType<ParticleSystem>()) p.Step(Time.deltaTime);
            foreach (GameObject g in doomed) g.Kill();
            doomed.Clear();
            Input.was = Input.held;
            Input.keys.Clear();
            if (next != null) Load(next);
        }

        static void Starts()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Call("Start");
                }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) b.Call(method);
        }

        internal static void Begin(Job j)
        {
            routines.Add(j);
            Advance(j);
        }

        static void Advance(Job j)
        {
            if (!j.owner || !Try(() => { if (!j.routine.MoveNext()) routines.Remove(j); })) routines.Remove(j);
        }

        internal static void LoadScene(string name) => next = name;

        static void Load(string name)
        {
            next = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keep) g.Kill();
            int old = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject g in objects.Skip(old).ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) c.Enable();
            scene = name;
            SceneManager.Loaded(name);
        }

        // A script's exception is printed and the frame goes on, as in Unity.
        internal static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e is TargetInvocationException t ? t.InnerException : e);
                return false;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string name) => Engine.LoadScene(name);
        internal static void Reset() => sceneLoaded = null;

        internal static void Loaded(string name)
        {
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                Engine.Try(() => handler(new Scene { name = name }, LoadSceneMode.Single));
        }
    }
}
