// Stand-in for the Unity engine, not the engine: the members that the game's scripts call, as plain
// state that they set and read (no rendering, physics or audio output), and the frame loop
// (Engine.RunFrame) that calls their messages and coroutines the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        internal virtual bool alive() => !destroyed;

        public static implicit operator bool(Object obj) => obj != null && obj.alive();

        public static T Instantiate<T>(T original) where T : Object
        {
            Component component = original as Component;
            GameObject source = component == null ? original as GameObject : component.gameObject;
            // The clone keeps the original's name, where Unity appends (Clone).
            GameObject clone = source.clone(null);
            clone.wake();
            return (T)(component == null ? clone : (Object)clone.components[source.components.IndexOf(component)]);
        }

        public static void Destroy(Object obj)
        {
            // Takes effect at once here, where Unity waits until after the current update loop; a
            // destroyed component also stays in its object's list, so GetComponent still returns
            // it.
            obj.destroyed = true;
            if (obj is GameObject go) {
                Engine.objects.Remove(go);
                go.transform.SetParent(null);
                foreach (Transform child in go.transform.children.ToArray()) {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A UI object is made with typeof(RectTransform) among the types.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) {
                AddComponent(type);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour script) {
                script.wake();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Deactivating sends no OnDisable in this stub, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was_active = activeInHierarchy;
            activeSelf = value;
            if (!was_active && activeInHierarchy) {
                wake();
            }
        }

        internal void wake()
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
                script.wake();
            }
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).ToList()) {
                child.gameObject.wake();
            }
        }

        internal GameObject clone(Transform parent)
        {
            GameObject clone = (GameObject)MemberwiseClone();
            clone.components = components.Select(c => c.copy(clone)).ToList();
            clone.transform = (Transform)clone.components[0];
            clone.transform.SetParent(parent, false);
            Engine.objects.Add(clone);
            foreach (Transform child in transform.children) {
                child.gameObject.clone(clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool alive() => !destroyed && gameObject.alive();

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the script's parameterless method of that name, declared on its class or a base class.</summary>
        internal object send(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null) {
                    return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
            return null;
        }

        internal void wake()
        {
            if (!awoken) {
                awoken = true;
                send("Awake");
            }
            if (enabled) {
                send("OnEnable");
            }
        }

        internal override Component copy(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.copy(owner);
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Runs the routine to its first yield at once; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.step()) {
                Engine.routines.Add(coroutine);
            }
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)send(methodName));
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int frame;
        double resume_time;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool ready => Engine.frame > frame && Engine.time + 1e-4 >= resume_time;

        internal bool step()
        {
            bool running = routine.MoveNext();
            frame = Engine.frame;
            // WaitForEndOfFrame resumes on the next frame here, while Unity resumes it at the end
            // of the same frame.
            resume_time = Engine.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            return running;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>The host's entry: each call runs one frame.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int frame;
        internal static double time;

        /// <summary>Drops every object and coroutine, as loading a new scene does.</summary>
        public static void NewScene()
        {
            objects.Clear();
            routines.Clear();
        }

        /// <summary>
        /// Start for each new script, then Update and OnGUI, then the coroutines whose yield is done.
        /// mouseDown makes Input.GetMouseButtonDown(0) true for this frame.
        /// </summary>
        public static void RunFrame(float deltaTime, bool mouseDown = false)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.mouse_down = mouseDown;
            List<MonoBehaviour> scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(runs)) {
                if (!script.started) {
                    script.started = true;
                    script.send("Start");
                }
            }
            // No LateUpdate or FixedUpdate is sent, unlike Unity.
            foreach (string message in new[] { "Update", "OnGUI" }) {
                foreach (MonoBehaviour script in scripts.Where(s => runs(s) && s.started)) {
                    script.send(message);
                }
            }
            foreach (Coroutine coroutine in routines.ToList()) {
                if (!coroutine.owner) {
                    routines.Remove(coroutine);
                } else if (coroutine.owner.gameObject.activeInHierarchy && coroutine.ready && !coroutine.step()) {
                    routines.Remove(coroutine);
                }
            }
            Input.mouse_down = false;
        }

        static bool runs(MonoBehaviour script) => script && script.enabled && script.gameObject.activeInHierarchy;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>The host moves the mouse by setting mousePosition and clicks through Engine.RunFrame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool mouse_down;

        /// <summary>
        /// Only button 0 can read true; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse_down;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    /// <summary>An asset is there when a file of its name lies under Resources/ beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null) {
                return null;
            }
            Object asset = Path.GetExtension(file) == ".wav" ? new AudioClip() : new Sprite();
            asset.name = path;
            return asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = new Vector3(size.x / 2, size.y / 2, size.z / 2);
        }

        public bool Contains(Vector3 point) => Math.Abs(point.x - center.x) <= extents.x && Math.Abs(point.y - center.y) <= extents.y && Math.Abs(point.z - center.z) <= extents.z;
    }

    /// <summary>Position is the parent's position plus localPosition: no rotation, and scale is only stored.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world_position = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays) {
                position = world_position;
            }
        }

        internal override Component copy(GameObject owner)
        {
            Transform copy = (Transform)base.copy(owner);
            copy.children = new List<Transform>();
            copy.parent = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen and world space are one here, so the camera is not used.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 center = rect.position;
            return Math.Abs(screenPoint.x - center.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - center.y) <= rect.sizeDelta.y / 2;
        }
    }

    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f;

        /// <summary>
        /// The first camera on any active object, whatever its tag or enabled flag; Unity picks an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    /// <summary>Bounds around the points, placed at the collider's position.</summary>
    public class PolygonCollider2D : Behaviour
    {
        public Vector2[] points = new Vector2[0];

        public Bounds bounds
        {
            get {
                float min_x = points.Min(p => p.x), max_x = points.Max(p => p.x);
                float min_y = points.Min(p => p.y), max_y = points.Max(p => p.y);
                Vector3 offset = transform.position;
                return new Bounds(new Vector3(offset.x + (min_x + max_x) / 2, offset.y + (min_y + max_y) / 2, offset.z), new Vector3(max_x - min_x, max_y - min_y, 0f));
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true for good, where Unity's turns false once the clip ends; the clip
        /// and volume are not used.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    /// <summary>Play only remembers the state.</summary>
    public class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
