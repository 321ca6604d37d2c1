// Stand-in for the Unity engine: the frame loop, time, 2D physics, rendering's visibility and the
// camera, kept plain. Engine is the host's side: it registers scenes and runs frames. Not Unity's
// code; written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Pending
        {
            internal readonly MonoBehaviour script;
            internal readonly string method;
            internal readonly IEnumerator routine;
            internal float due;
            internal int frame = Engine.frame;

            internal Pending(MonoBehaviour script, string method, IEnumerator routine, float due)
            {
                this.script = script;
                this.method = method;
                this.routine = routine;
                this.due = due;
            }
        }

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Pending> pending = new();
        internal static readonly HashSet<GameObject> doomed = new();
        static readonly List<(string name, Action build)> scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        static HashSet<(Collider2D, Collider2D)> contacts = new();
        static AsyncOperation loading;
        static int loadIndex, frame;

        public static string Scene { get; private set; }
        public static bool Quit { get; internal set; }
        public static IEnumerable<GameObject> Objects => GameObject.Live;

        // Clears the scene, time and the saved state in memory, as a new run of the game.
        public static void Reset()
        {
            objects.Clear();
            pending.Clear();
            doomed.Clear();
            scenes.Clear();
            contacts.Clear();
            loading = null;
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Quit = false;
            Scene = null;
            Input.SetTouches();
            PlayerPrefs.Forget();
            Advertisement.Reset();
        }

        // Scenes are numbered in the order they are added, as in the build settings.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // Takes an object built by the host out of the scene: a prefab, never started or found.
        public static GameObject Prefab(GameObject go)
        {
            foreach (var g in go.Tree()) objects.Remove(g);
            return go;
        }

        internal static AsyncOperation Load(int index)
        {
            loadIndex = index;
            return loading = new AsyncOperation();
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        // One frame of 0.02 s of game time.
        public static void Frame()
        {
            // A requested load completes whole at the start of the next Frame, with progress
            // jumping straight to 1. Unity may spread an asynchronous load over several frames.
            if (loading != null)
            {
                doomed.UnionWith(objects);
                Sweep();
                pending.Clear();
                contacts.Clear();
                (Scene, var build) = scenes[loadIndex];
                build();
                loading.progress = 1;
                loading.isDone = true;
                loading = null;
            }
            frame++;
            Time.time += Time.deltaTime;
            for (bool any = true; any;)
            {
                any = false;
                foreach (var script in Live<MonoBehaviour>().Where(s => !s.started && Active(s)))
                {
                    script.started = any = true;
                    Send(script, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame here, and not at all
                // while timeScale is 0. Unity may run them zero or several times in one frame to
                // keep a fixed rate.
                foreach (var script in Live<MonoBehaviour>().Where(s => s.started && Active(s))) Send(script, "FixedUpdate");
                Physics();
            }
            foreach (var script in Live<MonoBehaviour>().Where(s => s.started && Active(s))) Send(script, "Update");
            foreach (var p in pending.Where(p => p.frame < frame && p.due <= Time.time).OrderBy(p => p.due).ToList())
            {
                if (!pending.Remove(p) || p.script.destroyed) continue;
                if (p.method != null) Send(p.script, p.method);
                else if (Active(p.script)) Step(p);
            }
            Visibility();
            Sweep();
            Input.SetTouches();
        }

        static bool Active(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        static List<T> Live<T>() => GameObject.Live.SelectMany(g => g.components.OfType<T>()).ToList();

        // Runs a coroutine to its next yield.
        internal static void Step(Pending p)
        {
            try
            {
                if (!p.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{p.script.GetType().Name}: {e}");
                return;
            }
            p.due = Time.time + (p.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            p.frame = frame;
            pending.Add(p);
        }

        // Calls a message by name, private ones too; an error is reported and the frame goes on.
        internal static void Send(MonoBehaviour script, string name, object arg = null)
        {
            var key = (script.GetType(), name);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{key.Item1.Name}.{name}: {e.InnerException}");
            }
        }

        static void SendAll(GameObject go, string name, object arg = null)
        {
            foreach (var script in go.components.OfType<MonoBehaviour>().ToList()) Send(script, name, arg);
        }

        static void Sweep()
        {
            while (doomed.Count > 0)
            {
                var gone = doomed.SelectMany(g => g.Tree()).Distinct().ToList();
                doomed.Clear();
                foreach (var g in gone) SendAll(g, "OnDestroy");
                foreach (var g in gone)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                    g.transform.parent?.children.Remove(g.transform);
                }
                pending.RemoveAll(p => p.script.destroyed);
            }
        }

        // Bodies move; colliders that start to overlap meet once.
        static void Physics()
        {
            foreach (var body in Live<Rigidbody2D>()) body.Step(Time.deltaTime);
            var colliders = Live<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 apart = a.transform.position - b.transform.position;
                    // Two overlapping colliders meet here even if neither has a Rigidbody2D, and
                    // solid ones are never pushed apart. In Unity, a contact needs a Rigidbody2D
                    // on at least one side, and solid bodies are kept from passing through each
                    // other.
                    if (apart.magnitude >= a.Radius + b.Radius) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            contacts = now;
        }

        static void Visibility()
        {
            var camera = Camera.main;
            foreach (var renderer in Live<Renderer>())
            {
                bool visible = camera != null && camera.Sees(renderer.transform.position);
                if (visible == renderer.isVisible) continue;
                renderer.isVisible = visible;
                SendAll(renderer.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed 0.02 s per frame scaled by timeScale, where Unity's deltaTime is the frame's
        /// measured time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        // Scaled time since the run began.
        public static float time { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        float angularVelocity, torque;
        Vector2 force;

        public void AddForce(Vector2 force) => this.force += force;
        public void AddRelativeForce(Vector2 relativeForce) => force += (Vector2)(transform.rotation * relativeForce);
        public void AddTorque(float torque) => this.torque += torque;

        // Mass and inertia 1: forces act over the step.
        internal void Step(float dt)
        {
            // No gravity, drag or collision response act here, while a Unity Rigidbody2D falls
            // under gravity by default.
            velocity += force * dt;
            angularVelocity += torque * dt * Mathf.Rad2Deg;
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z + angularVelocity * dt);
        }
    }

    // The stand-in's plain shape is a circle.
    public class Collider2D : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
        internal float Radius => radius * Mathf.Abs(transform.localScale.x);
    }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public readonly Transform transform;
        public readonly GameObject gameObject;

        internal Collision2D(Collider2D other)
        {
            gameObject = other.gameObject;
            transform = other.transform;
        }
    }

    public class Renderer : Component
    {
        // While the object's x, y lie in the main camera's view.
        public bool isVisible { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float farClipPlane = 1000;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        // z is the distance from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var at = transform.position;
            return new Vector3(at.x + (position.x / Screen.width * 2 - 1) * HalfWidth, at.y + (position.y / Screen.height * 2 - 1) * orthographicSize, at.z + position.z);
        }

        // (0, 0) is the view's bottom left, (1, 1) its top right; z is the distance from the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var at = transform.position;
            return new Vector3((position.x - at.x) / HalfWidth / 2 + 0.5f, (position.y - at.y) / orthographicSize / 2 + 0.5f, position.z - at.z);
        }

        internal bool Sees(Vector3 point)
        {
            var viewport = WorldToViewportPoint(point);
            return viewport.x >= 0 && viewport.x <= 1 && viewport.y >= 0 && viewport.y <= 1;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 × 1080, where Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}
