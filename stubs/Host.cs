// The host's side of the engine stand-in: what the phone's player does around the scripts. It holds
// the scene, registers scenes and resources as code that builds their objects, steps frames of
// 1/60 s, presses keys and buttons and calls methods by name. The example and the tests use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string name, Action build)>();
        static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static List<Component> waking; // the components of a build under way, woken when it ends
        internal static bool prefab;            // a prefab's objects stay out of the scene and asleep
        internal static int? loading;
        static KeyCode? pressed;
        static int frame;

        public static bool quit { get; internal set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// A new start of the player: an empty scene, time at 0, nothing registered.
        /// </summary>
        public static void Reset(string persistentDataPath, string streamingAssetsPath)
        {
            objects.ToList().ForEach(DestroyNow);
            scenes.Clear();
            resources.Clear();
            loaded.Clear();
            routines.Clear();
            destroying.Clear();
            (loading, pressed, quit) = (null, null, false);
            (Time.time, Time.timeScale, Input.down, Input.up) = (0, 1, null, null);
            Application.persistentDataPath = persistentDataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
        }

        public static void Scene(int index, string name, Action build) => scenes[index] = (name, build);
        public static void Resource(string name, Func<Object> build) => resources[name] = build;

        /// <summary>
        /// Builds a prefab: its objects stay out of the scene, and Instantiate runs the code again.
        /// </summary>
        public static Object Prefab(Func<Object> build)
        {
            var outer = (prefab, waking);
            (prefab, waking) = (true, null);
            var built = build();
            built.source = build;
            (prefab, waking) = outer;
            return built;
        }

        internal static Object Load(string name) => loaded.TryGetValue(name, out var found) ? found : loaded[name] = Prefab(resources[name]);

        internal static Object Instantiate(Object original)
        {
            Object copy = null;
            Build(() =>
            {
                copy = original.source();
                copy.name += "(Clone)";
            });
            return copy;
        }

        // The objects are built first; then each component of an active object gets Awake and OnEnable.
        static void Build(Action build)
        {
            var outer = (prefab, waking);
            (prefab, waking) = (false, new List<Component>());
            build();
            var built = waking;
            (prefab, waking) = outer;
            built.ForEach(Wake);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(go => go.activeInHierarchy).ToList();

        static IEnumerable<GameObject> Subtree(GameObject top) => objects.Where(go =>
        {
            for (var t = go.transform; (object)t != null; t = t.parent)
                if (ReferenceEquals(t.gameObject, top))
                    return true;
            return false;
        }).ToList();

        internal static void Wake(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || behaviour.on || !behaviour.gameObject.activeInHierarchy)
                return;
            if (!behaviour.woke)
            {
                behaviour.woke = true;
                Call(behaviour, "Awake");
            }
            behaviour.on = true;
            Call(behaviour, "OnEnable");
        }

        static void Sleep(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || !behaviour.on)
                return;
            behaviour.on = false;
            routines.RemoveAll(routine => routine.owner == behaviour);
            Call(behaviour, "OnDisable");
        }

        internal static void Activate(GameObject top, bool active)
        {
            foreach (var component in Subtree(top).SelectMany(go => go.components).ToList())
            {
                if (active)
                    Wake(component);
                else
                    Sleep(component);
            }
        }

        static void DestroyNow(GameObject top)
        {
            foreach (var go in Subtree(top))
            {
                go.components.ForEach(Sleep);
                go.components.ForEach(component => component.destroyed = true);
                go.destroyed = true;
                objects.Remove(go);
            }
        }

        // A coroutine runs at once up to its first yield.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>
        /// One frame of 1/60 s: Start for new components, Update, the coroutines, then at the end of
        /// the frame the destroyed objects leave and a requested scene is loaded.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            (Input.down, Input.up, pressed) = (pressed, Input.down, null);

            var behaviours = Live().SelectMany(go => go.components.ToList()).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => b.on && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.on))
                Call(behaviour, "Update");

            foreach (var routine in routines.ToList())
                if (routines.Contains(routine) && routine.frame < frame && !(routine.body.Current is WaitForEndOfFrame) && Time.time >= routine.until)
                    Advance(routine);
            foreach (var routine in routines.ToList())
                if (routines.Contains(routine) && routine.body.Current is WaitForEndOfFrame)
                    Advance(routine);

            destroying.ToList().ForEach(DestroyNow);
            destroying.Clear();
            if (loading is int level)
            {
                loading = null;
                objects.Where(go => go.transform.parent == null && !go.kept).ToList().ForEach(DestroyNow);
                Application.loadedLevelName = scenes[level].name;
                Build(scenes[level].build);
            }
        }

        /// <summary>
        /// The key goes down on the next frame and up on the one after.
        /// </summary>
        public static void Press(KeyCode key) => pressed = key;

        public static void Click(tk2dUIItem item)
        {
            if (item.gameObject.activeInHierarchy)
                item.Press();
        }

        /// <summary>
        /// Calls the method by name, private ones too, on each component of the object that has it.
        /// </summary>
        public static void Send(GameObject target, string method) => target.components.ToList().ForEach(component => Call(component, method));

        static void Call(Component component, string method) => component.GetType()
            .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
            ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
