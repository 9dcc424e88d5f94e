// Stand-in for the Unity engine: the player loop that the host drives a frame at a time, scenes, time,
// input and the application's settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives one frame per RunFrame call: input, pending Start calls, fixed steps with FixedUpdate
    /// and physics, Update, coroutines, then deferred destroys, with messages found by reflection
    /// and cached per type. Unlike Unity, it never sends OnEnable, OnDisable, OnDestroy or
    /// LateUpdate.
    /// </summary>
    public static class PlayerLoop
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int activeScene = -1;
        internal static double clock;
        private static double fixedClock;
        private static int frame;
        private static bool loading;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        // A prefab is kept out of the running scene: it never wakes, and only its clones play.
        public static void MakePrefab(GameObject prefab)
        {
            prefab.inScene = false;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        /// <summary>
        /// The new scene is built at once here, whereas Unity's SceneManager.LoadScene completes on
        /// the next frame.
        /// </summary>
        internal static void LoadScene(int buildIndex)
        {
            foreach (GameObject o in objects.ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            Physics.Reset();
            activeScene = buildIndex;
            loading = true;
            scenes[buildIndex]();
            loading = false;
            objects.Where(o => !o.transform.parent).ToList().ForEach(Awaken);
        }

        public static void RunFrame(IEnumerable<KeyCode> held, Vector2 mouse, float scroll)
        {
            frame++;
            Input.Next(held, mouse, scroll);
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            float delta = FrameTime * Time.timeScale;
            clock += delta;
            fixedClock += delta;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedClock >= Time.fixedDeltaTime - 1e-6)
            {
                fixedClock -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started))
                {
                    Send(b, "FixedUpdate");
                }
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = delta;
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started))
            {
                Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.frame < frame && clock >= c.wakeAt - 1e-6)
                {
                    Step(c);
                }
            }
            foreach (Object o in doomed.ToList())
            {
                Remove(o);
            }
            doomed.Clear();
        }

        // The enabled components of the scene's active objects.
        internal static List<T> Active<T>() where T : Component =>
            objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !c.destroyed && !(c is Behaviour b && !b.enabled) && !(c is Collider k && !k.enabled)).ToList();

        internal static void Awaken(GameObject o)
        {
            if (loading || !o.inScene || !o.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            o.transform.children.ToList().ForEach(c => Awaken(c.gameObject));
        }

        // Messages are found by name on the object's behaviours, private ones included.
        internal static object Send(MonoBehaviour b, string message, object argument = null)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                method = messages[(b.GetType(), message)] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                return method?.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.ToString());
                return null;
            }
        }

        internal static void SendAll(GameObject o, string message, object argument)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, argument);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>
        /// Only WaitForSeconds delays a routine here; any other yielded value, a Coroutine
        /// included, resumes it on the next frame, whereas Unity waits for a yielded Coroutine to
        /// finish.
        /// </summary>
        private static void Step(Coroutine c)
        {
            if (c.stopped || !c.owner || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.wakeAt = clock + (c.routine.Current is WaitForSeconds w ? w.seconds : 0f);
        }

        internal static void Destroy(Object o) => doomed.Add(o);

        private static void Remove(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (o is GameObject g)
            {
                g.transform.SetParent(null);
                foreach (GameObject part in g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))
                {
                    part.destroyed = true;
                    part.components.ForEach(p => p.destroyed = true);
                    objects.Remove(part);
                }
            }
            else
            {
                o.destroyed = true;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = PlayerLoop.FrameTime;
        public static float time => (float)PlayerLoop.clock;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None, A, D, E, F, G, S, W, Z, Space, Escape, LeftAlt, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        private static Vector2 mouse;
        private static float scroll;

        internal static void Next(IEnumerable<KeyCode> keys, Vector2 mouseDelta, float scrollDelta)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
            mouse = mouseDelta;
            scroll = scrollDelta;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// Horizontal and Vertical jump straight between -1, 0 and 1 here, without the smoothing
        /// that Unity's GetAxis applies.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X":
                    return mouse.x;
                case "Mouse Y":
                    return mouse.y;
                case "Mouse ScrollWheel":
                    return scroll;
                default:
                    throw new ArgumentException("Input axis " + axisName + " is not set up");
            }
        }

        private static float Pair(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1f : 0f;
    }

    public enum CursorLockMode
    {
        None, Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public struct Resolution
    {
        public int width, height;

        public override string ToString() => width + "x" + height;
    }

    public static class Screen
    {
        /// <summary>
        /// Empty here, whereas Unity lists the resolutions the display supports.
        /// </summary>
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        private static int level;
        public static int vSyncCount;

        /// <summary>
        /// applyExpensiveChanges is ignored here.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-persistent-data")).FullName;
        public static event Action quitting;

        /// <summary>
        /// This only raises quitting here and nothing shuts down, whereas a Unity player closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "GrabItems", "GrabItemsSimple", "HeldItem", "IgnorePlayer", "Player" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
        public override string ToString() => value.ToString();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;

        public GameObject[] GetRootGameObjects() => PlayerLoop.objects.Where(o => !o.transform.parent).ToArray();
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = PlayerLoop.activeScene };
    }
}
