// Stand-in for the Unity engine's player loop. Engine is not an engine API: it is the handle
// through which the host's part runs frames, fills serialized fields and sets the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double time;
        internal static bool inFrame;
        internal static int? pendingScene;

        /// <summary>
        /// The scenes' names in build order.
        /// </summary>
        public static string[] Scenes = new string[0];

        /// <summary>
        /// Fills a serialized field, private ones included, as the engine does from a scene.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
            return target;
        }

        /// <summary>
        /// One frame of Time.fixedDeltaTime: Start where due, FixedUpdate and the physics step unless
        /// time stands still, Update, coroutines, LateUpdate, then a pending scene load.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            time += Time.deltaTime;
            behaviours.RemoveAll(b => b.destroyed);
            Each("Start");
            if (Time.timeScale != 0)
            {
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine)) continue;
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (Time.frameCount > coroutine.frame && time >= coroutine.until - 1e-5) Step(coroutine);
            }
            Each("LateUpdate");
            inFrame = false;
            SceneManager.LoadPending();
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.fixedDeltaTime); i > 0; i--) Frame();
        }

        /// <summary>
        /// Clears the world between runs: every object, coroutine and handler, the time and a pending load.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.ToArray()) Object.Destroy(gameObject);
            behaviours.Clear();
            coroutines.Clear();
            pendingScene = null;
            SceneManager.Reset();
            time = 0;
            Time.timeScale = 1;
        }

        static void Each(string message)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
                if (message == "Start")
                {
                    if (behaviour.started) continue;
                    behaviour.started = true;
                }
                else if (!behaviour.started) continue;
                Call(behaviour, message);
            }
        }

        // Awake runs once, when the component's object is first active.
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) Awake(behaviour);
            foreach (Transform child in gameObject.transform) Wake(child.gameObject);
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || behaviour.destroyed) return;
            behaviour.awoken = true;
            behaviours.Add(behaviour);
            Call(behaviour, "Awake");
        }

        internal static void Call(MonoBehaviour behaviour, string name, object value = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method)) methods[(type, name)] = method = type.GetMethod(name, Members);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Runs to the next yield: WaitForSeconds waits scaled time, anything else one frame.
        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = Time.frameCount;
            coroutine.until = time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static int frameCount { get; internal set; }
    }
}
