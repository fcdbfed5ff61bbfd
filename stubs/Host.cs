// Stand-in for the Unity engine's player loop: the calls a host program makes to play Unity's part
// (register a level's builder, build a prefab, run a frame, hold a key, set an axis).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static int buildingPrefab;
        static int building;
        static List<MonoBehaviour> waitingForAwake = new List<MonoBehaviour>();
        static Dictionary<int, Action> levels = new Dictionary<int, Action>();
        internal static int pendingLevel = -1;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Level(int level, Action build)
        {
            levels[level] = build;
        }

        // Objects made inside build are assets: they get no Awake, Start or Update.
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab++;
            try
            {
                return build();
            }
            finally
            {
                buildingPrefab--;
            }
        }

        // Objects made inside build are live; their Awake waits until the build is done.
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                MonoBehaviour[] waiting = waitingForAwake.ToArray();
                waitingForAwake.Clear();
                foreach (MonoBehaviour behaviour in waiting)
                {
                    Awake(behaviour);
                }
            }
        }

        public static void Key(KeyCode key)
        {
            keys.Add(key);
        }

        public static void Axis(string axis, float value)
        {
            axes[axis] = value;
        }

        // The active components of a type in the scene.
        public static List<T> Components<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in scene)
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.components.OfType<T>());
                }
            }
            return found;
        }

        // One frame: Start for each behaviour not yet started, those that a Start makes included,
        // then FixedUpdate and Update; keys and axes are let go, and a level asked for is loaded
        // at the end. Tells whether it loaded a level.
        public static bool Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.fixedDeltaTime = deltaTime;
            List<MonoBehaviour> behaviours;
            while ((behaviours = Components<MonoBehaviour>()).Exists(behaviour => !behaviour.started && !behaviour.destroyed))
            {
                Send(behaviours, "Start");
            }
            Send(behaviours, "FixedUpdate");
            Send(behaviours, "Update");
            keys.Clear();
            axes.Clear();
            if (pendingLevel < 0)
            {
                return false;
            }
            LoadLevel();
            return true;
        }

        static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy && behaviour.started == (message != "Start"))
                {
                    behaviour.started = true;
                    Send(behaviour, message);
                }
            }
        }

        static void LoadLevel()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject gameObject in scene.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.kept)
                {
                    Object.Destroy(gameObject);
                }
            }
            Application.loadedLevel = level;
            Action build;
            if (levels.TryGetValue(level, out build))
            {
                Build(build);
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.gameObject.asset || behaviour.awoken)
            {
                return;
            }
            if (building > 0)
            {
                waitingForAwake.Add(behaviour);
                return;
            }
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
