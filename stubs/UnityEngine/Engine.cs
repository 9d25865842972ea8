// Stand-in for the Unity engine: the player loop, messages, time, input and the few static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the player loop in frames of 1/60 s: Start, fixed steps (FixedUpdate, then physics), Update,
    /// then due Invokes and coroutines. The start drives it with Run, Broadcast and Clear.
    /// </summary>
    public static class Engine
    {
        private const float FixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<(double due, int frame, Action run)> timers = new List<(double, int, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static double time;
        private static double fixedTimeLeft;
        private static int frame;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
                Frame();
        }

        private static void Frame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            for (fixedTimeLeft += Time.deltaTime; fixedTimeLeft >= FixedStep; fixedTimeLeft -= FixedStep)
            {
                Broadcast("FixedUpdate");
                Physics.Simulate(FixedStep);
            }
            Broadcast("Update");
            foreach (var timer in timers.ToArray())
            {
                if (timer.due <= time && timer.frame < frame)
                {
                    timers.Remove(timer);
                    timer.run();
                }
            }
            Input.EndFrame();
        }

        /// <summary>Sends a message to every enabled behaviour on an active object.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.isActiveAndEnabled)
                    Send(behaviour, message, args);
        }

        /// <summary>Destroys the scene (OnDestroy reaches every behaviour) and resets time, physics and input.</summary>
        public static void Clear()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                Send(behaviour, "OnDestroy");
            objects.Clear();
            behaviours.Clear();
            timers.Clear();
            time = fixedTimeLeft = 0;
            Time.timeScale = 1;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Input.EndFrame();
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            int order = Order(behaviour);
            behaviours.Insert(behaviours.FindLastIndex(b => Order(b) <= order) + 1, behaviour);
            if (behaviour.gameObject.activeSelf)
                Send(behaviour, "Awake");
        }

        private static int Order(MonoBehaviour behaviour) =>
            behaviour.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        /// <summary>Calls the named method, private ones included, when the behaviour has one.</summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
        }

        internal static void Schedule(double seconds, Action run)
        {
            timers.Add((time + seconds, frame, run));
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                Schedule(routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => Resume(routine));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { D, M }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool clicked;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

        /// <summary>A key press that counts during the next frame only.</summary>
        public static void Press(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>A click at height y pixels from the bottom, in the middle across; it counts during the next frame only.</summary>
        public static void Click(float y)
        {
            mousePosition = new Vector3(Screen.width / 2f, y, 0);
            clicked = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            clicked = false;
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
