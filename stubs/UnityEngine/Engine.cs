// Stands in for the Unity engine: the frame loop (this stand-in's own, no Unity API), Time, WaitForSeconds, Input, KeyCode, Cursor and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double FrameTime = 0.02;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<BoxCollider> colliders = new List<BoxCollider>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static bool playing;
        internal static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public double until;
        }

        public static IReadOnlyList<GameObject> Objects => objects;
        internal static double Now => frame * FrameTime;

        // Empties the scene, so that a new one can be made and loaded.
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            routines.Clear();
            destroyed.Clear();
            touching.Clear();
            playing = false;
            frame = 0;
            Input.heldKeys.Clear();
            Input.keysLastFrame.Clear();
            Input.mousePosition = new Vector3();
        }

        // Loads the scene made so far: Awake on every behaviour of an active object, then Start.
        public static void Load()
        {
            playing = true;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.awake && behaviour.gameObject.activeInHierarchy)
                {
                    Awaken(behaviour);
                }
            }
            StartBehaviours();
        }

        public static void PlayFrame()
        {
            frame++;
            StartBehaviours();
            // Unlike Unity, which runs FixedUpdate zero or more times per rendered frame depending
            // on elapsed time, this stub calls it exactly once per frame.
            Call("FixedUpdate");
            PhysicsStep();
            // Unity also sends LateUpdate, OnEnable, OnDisable and other messages, but this stub
            // only ever sends Awake, Start, FixedUpdate, Update and OnTriggerEnter.
            Call("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && routine.frame < frame && Now >= routine.until - 1e-6)
                {
                    Step(routine);
                }
            }
            Input.keysLastFrame.Clear();
            Input.keysLastFrame.UnionWith(Input.heldKeys);
            DestroyMarked();
        }

        internal static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
            }
            if (component is BoxCollider box)
            {
                colliders.Add(box);
            }
        }

        internal static void AwakeIfPlaying(GameObject gameObject)
        {
            if (playing && gameObject.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    if (!behaviour.awake)
                    {
                        Awaken(behaviour);
                    }
                }
            }
        }

        static void Awaken(MonoBehaviour behaviour)
        {
            behaviour.awake = true;
            Invoke(behaviour, "Awake");
        }

        static void StartBehaviours()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour behaviour = behaviours[i];
                if (behaviour.started || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.awake)
                {
                    Awaken(behaviour);
                }
                if (behaviour.enabled)
                {
                    behaviour.started = true;
                    Invoke(behaviour, "Start");
                }
            }
        }

        static void Call(string method)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour behaviour = behaviours[i];
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Invoke(behaviour, method);
                }
            }
        }

        // Unity finds the messages by name, private ones too; a script's exception goes to the console and the frame goes on.
        static void Invoke(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            (Type, string) key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                info?.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        // Boxes along the axes: a trigger that starts to overlap another box calls OnTriggerEnter on both objects.
        static void PhysicsStep()
        {
            List<BoxCollider> active = colliders.Where(c => c.gameObject.activeInHierarchy).ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (BoxCollider trigger in active.Where(c => c.isTrigger))
            {
                foreach (BoxCollider other in active)
                {
                    // Unity raises trigger events only when one of the two colliders has a
                    // Rigidbody, and it also sends OnTriggerStay and OnTriggerExit. This stub
                    // fires OnTriggerEnter for any overlapping pair and sends neither of the other
                    // two.
                    if (other != trigger && !now.Contains((other, trigger)) && trigger.Overlaps(other))
                    {
                        now.Add((trigger, other));
                        if (!touching.Contains((trigger, other)))
                        {
                            TriggerEnter(trigger.gameObject, other);
                            TriggerEnter(other.gameObject, trigger);
                        }
                    }
                }
            }
            touching = now;
        }

        static void TriggerEnter(GameObject gameObject, Collider other)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Invoke(behaviour, "OnTriggerEnter", other);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(routine => routine.owner == owner);
        }

        // Runs a coroutine to its next yield; WaitForSeconds counts frame time, anything else waits for the next frame.
        static void Step(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.until = Now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        // Destroy takes the object and its children out at the end of the frame.
        internal static void Destroy(GameObject gameObject)
        {
            destroyed.Add(gameObject);
            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }

        static void DestroyMarked()
        {
            if (destroyed.Count == 0)
            {
                return;
            }
            foreach (Transform parent in destroyed.Select(o => o.transform.parent).Where(p => p != null).Distinct().ToList())
            {
                parent.RemoveChildren(destroyed);
            }
            objects.RemoveAll(destroyed.Contains);
            behaviours.RemoveAll(b => destroyed.Contains(b.gameObject));
            colliders.RemoveAll(c => destroyed.Contains(c.gameObject));
            routines.RemoveAll(r => destroyed.Contains(r.owner.gameObject));
            destroyed.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// In Unity this value follows real frame times. Here it is the frame count times 0.02, so
        /// 50 frames always read as 1 second.
        /// </summary>
        public static float timeSinceLevelLoad => (float)Engine.Now;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these nine keys exist, numbered from 0 in this order. Unity's KeyCode has many more
        /// keys, each with values of its own.
        /// </summary>
        Escape, Return, Plus, Equals, Minus, W, A, S, D
    }

    public static class Input
    {
        // Held keys by Unity's names ("w", "1", "escape", "+"), and the mouse, are set from outside.
        public static readonly HashSet<string> heldKeys = new HashSet<string>();

        internal static readonly HashSet<string> keysLastFrame = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(string name)
        {
            return heldKeys.Contains(name);
        }

        // True only in the frame in which the key went down.
        public static bool GetKeyDown(string name)
        {
            return GetKey(name) && !keysLastFrame.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.Plus: return GetKey("+");
                case KeyCode.Equals: return GetKey("=");
                case KeyCode.Minus: return GetKey("-");
                default: return GetKey(key.ToString().ToLowerInvariant());
            }
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }
}
