// Stand-in for Unity (UnityEngine): the player loop, time, input, logging, saved preferences and
// resources. Engine holds the scene and is what the host calls to run frames and to start over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<Object> doomed = new HashSet<Object>();
        static List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static double time;

        // One frame of deltaTime seconds: physics, Start then Update on the live scripts, the
        // coroutines that are due, then what was destroyed goes. The input set for it is cleared.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            var due = routines.Where(r => r.resumeAt <= time + 1e-6).ToList();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.Move(deltaTime);
            List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
                Call(script, "Update");
            foreach (var routine in due)
            {
                routines.Remove(routine);
                if (!routine.owner.destroyed)
                    Resume(routine.owner, routine.routine);
            }
            foreach (Object obj in doomed.ToList())
                Remove(obj);
            doomed.Clear();
            Input.Clear();
        }

        // Empties the scene and everything kept between frames, as a fresh start of the game.
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToList())
                Remove(obj);
            doomed.Clear();
            routines.Clear();
            Resources.placed.Clear();
            PlayerPrefs.values.Clear();
            Input.Clear();
            time = 0;
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                    Remove(child.gameObject);
                gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
                foreach (Component component in gameObject.components)
                    component.destroyed = true;
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        // Awake, once, on the scripts of an active object and its active children.
        internal static void Wake(GameObject obj)
        {
            if (!obj.activeInHierarchy)
                return;
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (Transform child in obj.transform.children.ToList())
                Wake(child.gameObject);
        }

        static void Call(MonoBehaviour script, string message)
        {
            try
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Runs a coroutine to its next yield and, if it goes on, keeps it until its wait is over:
        // the seconds of a WaitForSeconds, else the next frame.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                    routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 1e-5)));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public const float fixedDeltaTime = 0.02f;
    }

    // What the host set for the coming frame.
    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<int> buttonsDown = new HashSet<int>();

        public static Vector2 mouseScrollDelta { get; set; }
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMouseButtonDown(int button) => buttonsDown.Add(button);

        internal static void Clear()
        {
            axes.Clear();
            buttonsDown.Clear();
            mouseScrollDelta = new Vector2(0f, 0f);
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);

        // There is no renderer to draw in.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    // Kept in memory for as long as the program runs.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    // What the host placed under each path, in the order it was placed.
    public static class Resources
    {
        internal static Dictionary<string, List<Object>> placed = new Dictionary<string, List<Object>>();

        public static T[] LoadAll<T>(string path) where T : Object => placed.TryGetValue(path, out List<Object> found) ? found.OfType<T>().ToArray() : new T[0];

        public static void Place(string path, Object asset)
        {
            if (!placed.ContainsKey(path))
                placed[path] = new List<Object>();
            placed[path].Add(asset);
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }
}
