// A stand-in for the Unity engine: the host's side of it, with the scenes, the frame loop, the
// lifecycle messages, coroutines and destroys.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<(string name, System.Action build)> Scenes = new List<(string, System.Action)>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object target, float time)> Destroys = new List<(Object, float)>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> Methods = new Dictionary<(System.Type, string), MethodInfo>();
        private static bool _building;
        private static int _pendingLoad = -1;
        private static float _fixedTime;
        private static float _fixedAccumulator;

        /// <summary>
        /// Where the lines the engine shows go: logs, sounds, mixer changes, scenes and quit.
        /// </summary>
        public static System.IO.TextWriter Out = System.Console.Out;

        public static bool HasQuit { get; internal set; }
        internal static string ActiveSceneName { get; private set; }
        internal static int ActiveSceneIndex { get; private set; } = -1;

        public static void Print(string line) => Out.WriteLine(line);

        /// <summary>
        /// Scenes are registered in build order; the build action creates the scene's objects.
        /// </summary>
        public static void RegisterScene(string name, System.Action build) => Scenes.Add((name, build));

        /// <summary>
        /// An unregistered name gives index -1, so Load throws when it indexes Scenes, unlike
        /// Unity's SceneManager.LoadScene, which logs an error instead.
        /// </summary>
        public static void LoadScene(string name) => Load(SceneIndex(name));

        internal static int SceneIndex(string name) => Scenes.FindIndex(s => s.name == name);

        internal static void RequestLoad(int index) => _pendingLoad = index;

        public static void RunFrame(float realSeconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = realSeconds;
            // The cap is a fixed number here, where Unity uses the settable Time.maximumDeltaTime,
            // whose default is the same.
            float deltaTime = System.Math.Min(realSeconds, 0.3333333f) * Time.timeScale;
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            InputDevices.BeginFrame();

            foreach (var behaviour in Live())
            {
                EnsureStarted(behaviour);
            }

            float frameTime = Time.time;
            _fixedAccumulator += deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                _fixedTime += Time.fixedDeltaTime;
                Time.time = _fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Time.time = frameTime;
            Time.deltaTime = deltaTime;

            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            RunDestroys();

            if (_pendingLoad >= 0)
            {
                var index = _pendingLoad;
                _pendingLoad = -1;
                Load(index);
            }
        }

        /// <summary>
        /// Destroys everything and forgets scenes, time, input and physics state.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToArray())
            {
                DestroyNow(go);
            }
            Objects.Clear();
            Scenes.Clear();
            Coroutines.Clear();
            Destroys.Clear();
            _pendingLoad = -1;
            _fixedTime = _fixedAccumulator = 0f;
            HasQuit = false;
            ActiveSceneName = null;
            ActiveSceneIndex = -1;
            Time.Reset();
            InputDevices.ResetState();
            Physics.ResetState();
        }

        private static void Load(int index)
        {
            foreach (var go in Objects.ToArray())
            {
                DestroyNow(go);
            }
            ActiveSceneIndex = index;
            ActiveSceneName = Scenes[index].name;
            Print("scene " + ActiveSceneName);
            _building = true;
            try
            {
                Scenes[index].build();
            }
            finally
            {
                _building = false;
            }
            foreach (var go in Objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    SyncTree(go);
                }
            }
        }

        /// <summary>
        /// Brings a behaviour's Awake, OnEnable and OnDisable up to date with its object's activity
        /// and its enabled flag.
        /// </summary>
        internal static void Sync(MonoBehaviour behaviour)
        {
            if (_building || behaviour.destroyed)
            {
                return;
            }
            bool active = behaviour.gameObject.activeInHierarchy;
            if (active && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            bool wanted = active && behaviour.enabled && !behaviour.destroyed;
            if (wanted && !behaviour.onEnabled)
            {
                behaviour.onEnabled = true;
                Call(behaviour, "OnEnable");
            }
            else if (!wanted && behaviour.onEnabled)
            {
                behaviour.onEnabled = false;
                Call(behaviour, "OnDisable");
            }
            if (!behaviour.gameObject.activeInHierarchy)
            {
                StopCoroutines(behaviour);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (_building)
            {
                return;
            }
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Sync(behaviour);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a message on every script of the object that has it, enabled or not.
        /// </summary>
        internal static void SendMessage(GameObject target, string method, object arg)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.destroyed)
                {
                    Call(behaviour, method, arg);
                }
            }
        }

        private static object Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            var key = (behaviour.GetType(), name);
            if (!Methods.TryGetValue(key, out var method))
            {
                for (var type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                Methods[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + behaviour.GetType().Name + "." + name);
                return null;
            }
        }

        private static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (var go in Objects)
            {
                foreach (var component in go.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.onEnabled)
                    {
                        live.Add(behaviour);
                    }
                }
            }
            return live;
        }

        private static void EnsureStarted(MonoBehaviour behaviour)
        {
            if (!behaviour.started && behaviour.onEnabled && !behaviour.destroyed)
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine)
                {
                    StartCoroutine(behaviour, routine);
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var behaviour in Live())
            {
                if (behaviour.onEnabled && !behaviour.destroyed)
                {
                    EnsureStarted(behaviour);
                    if (behaviour.onEnabled && !behaviour.destroyed)
                    {
                        Call(behaviour, message);
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Print(e.GetType().Name + ": " + e.Message + " in a coroutine of " + coroutine.owner.GetType().Name);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            coroutine.resumeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, a Coroutine included, only waits one
            // frame, unlike Unity, where yielding a Coroutine waits until that coroutine ends.
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        private static void RunCoroutines()
        {
            foreach (var coroutine in Coroutines.ToArray())
            {
                if (!coroutine.done && Time.frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime)
                {
                    Step(coroutine);
                }
            }
            Coroutines.RemoveAll(c => c.done);
        }

        private static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in Coroutines)
            {
                if (coroutine.owner == (object)owner)
                {
                    coroutine.done = true;
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay) => Destroys.Add((target, Time.time + delay));

        private static void RunDestroys()
        {
            var due = Destroys.Where(d => d.time <= Time.time).ToList();
            Destroys.RemoveAll(d => d.time <= Time.time);
            foreach (var (target, _) in due)
            {
                if (target is GameObject go)
                {
                    DestroyNow(go);
                }
                else if (target is Component component && !component.destroyed && !(component is Transform))
                {
                    DestroyComponent(component);
                }
                else
                {
                    target.destroyed = true;
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (var child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (var component in go.components.ToArray())
            {
                DestroyComponent(component);
            }
            go.destroyed = true;
            go.transform.parentTransform?.children.Remove(go.transform);
            Objects.Remove(go);
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (behaviour.onEnabled)
                {
                    behaviour.onEnabled = false;
                    Call(behaviour, "OnDisable");
                }
                StopCoroutines(behaviour);
                if (behaviour.awoken)
                {
                    Call(behaviour, "OnDestroy");
                }
            }
            component.destroyed = true;
            if (!(component is Transform))
            {
                component.gameObject.components.Remove(component);
            }
        }
    }
}
