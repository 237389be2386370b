// Stand-in for the Unity engine, which is not rebuilt: the loaded scene and the frame loop, scaled
// time, scene loading by index, PlayerPrefs, input and the log, with only the members the game's
// scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The engine's own side, driven by the example: scene builders in build order and frames.</summary>
    public static class Engine
    {
        public static Action[] scenes;
        public static bool quit;
        public static readonly List<Transform> roots = new();
        internal static readonly List<Object> doomed = new();
        internal static float clock;
        internal static KeyCode? pressed, down;

        public static void Load(int index)
        {
            roots.Clear();
            doomed.Clear();
            Application.pending = null;
            Application.loadedLevel = index;
            Time.timeSinceLevelLoad = 0;
            scenes[index]();
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void Press(KeyCode key) => pressed = key;

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            clock += Time.deltaTime;
            (down, pressed) = (pressed, null);

            var behaviours = Active(roots).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            // Only Start, Update and LateUpdate reach behaviours in this stub, while Unity also
            // sends Awake, OnEnable and FixedUpdate.
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                b.Call("Start");
            }
            Each(behaviours, b => b.Call("Update"));
            Each(behaviours, b =>
            {
                foreach (var wait in b.waits.Where(w => w.due <= clock).ToList())
                {
                    b.waits.Remove(wait);
                    Resume(b, wait.routine);
                }
            });
            Each(behaviours, b => b.Call("LateUpdate"));

            // Only destroyed GameObjects leave the hierarchy here; a destroyed component stays on
            // its object and keeps getting messages, unlike Unity, which removes it.
            foreach (var obj in doomed)
                if (obj is GameObject g)
                    (g.transform.parent?.children ?? roots).Remove(g.transform);
            doomed.Clear();
            if (Application.pending is int level)
                Load(level);
        }

        static void Each(List<MonoBehaviour> behaviours, Action<MonoBehaviour> step)
        {
            foreach (var b in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy))
                step(b);
        }

        internal static void Resume(MonoBehaviour behaviour, IEnumerator routine)
        {
            // A yield of null is due at the current clock, so a routine started in Start or Update
            // resumes in the same frame's wait pass, where Unity resumes it in the next frame.
            if (routine.MoveNext())
                behaviour.waits.Add((clock + (routine.Current is WaitForSeconds w ? w.seconds : 0), routine));
        }

        /// <summary>Each active object, then its active children, depth first.</summary>
        internal static IEnumerable<GameObject> Active(List<Transform> level) =>
            level.ToList().Where(t => t.gameObject.activeSelf).SelectMany(t => Active(t.children).Prepend(t.gameObject));
    }

    public static class Time
    {
        /// <summary>Kept across scenes.</summary>
        public static float timeScale = 1;
        public static float deltaTime, timeSinceLevelLoad;
    }

    public static class Application
    {
        public static int loadedLevel;
        internal static int? pending;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(int index) => pending = index;

        /// <summary>There is no browser.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit() => Engine.quit = true;
    }

    /// <summary>In memory for the run.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> saved = new();
        public static int GetInt(string key) => saved.GetValueOrDefault(key) is int value ? value : 0;
        public static float GetFloat(string key, float defaultValue = 0) => saved.GetValueOrDefault(key) is float value ? value : defaultValue;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down == key;
    }

    /// <summary>The engine's log goes to standard error, so standard output stays readable.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var distance = Distance(current, target);
            if (distance <= maxDistanceDelta)
                return target;
            var d = target - current;
            var step = maxDistanceDelta / distance;
            return new(current.x + d.x * step, current.y + d.y * step, current.z + d.z * step);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>Held as the direction that LookAt turned to.</summary>
    public record struct Quaternion(Vector3 forward)
    {
        public static Quaternion identity => new(new Vector3(0, 0, 1));
    }

    public record struct Color32(byte r, byte g, byte b, byte a);
}
