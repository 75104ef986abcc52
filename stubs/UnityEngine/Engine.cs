// Stand-in for the Unity engine's player loop, input, cursor, time, randomness, log and gizmo renderer
// (Unity is not to be had here). Engine is the host's part, which Unity has no call for: the example and
// the tests build a scene in code, then run it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<IEnumerator> Coroutines = new List<IEnumerator>();

        // Raised when the scene is emptied, so that add-ons drop their scene state too.
        public static event Action SceneEmptied;

        // What loading a new, empty scene does.
        public static void EmptyScene()
        {
            Objects.Clear();
            Coroutines.Clear();
            Input.Axes.Clear();
            SceneEmptied?.Invoke();
        }

        // Stands in for the keyboard and mouse.
        public static void SetAxis(string axisName, float value) => Input.Axes[axisName] = value;

        // One frame: Start on each new behaviour, then Update on each, then the agents walk, then the coroutines resume.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.Started))
            {
                behaviour.Started = true;
                Call(behaviour, "Start");
            }
            behaviours.ForEach(b => Call(b, "Update"));
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                agent.Walk(deltaTime);
            }
            foreach (IEnumerator routine in Coroutines.ToList())
            {
                // In this stub, any yielded value resumes on the next frame, unlike Unity, which
                // resumes WaitForEndOfFrame at the end of the current frame.
                if (!routine.MoveNext())
                {
                    Coroutines.Remove(routine);
                }
            }
        }

        // What the editor's scene view does to draw.
        public static void DrawGizmos() => Object.FindObjectsOfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnDrawGizmos"));

        static void Call(MonoBehaviour behaviour, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
            // In this stub, an exception propagates and ends the frame, unlike Unity, which logs
            // it and goes on with the other scripts.
            behaviour.GetType().GetMethod(message, flags, null, Type.EmptyTypes, null)?.Invoke(behaviour, flags, null, null, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // The renderer's stand-in prints what it would draw.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) =>
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Gizmos: wire sphere at {0} radius {1} color {2}", center, radius, color));
    }

    public class WaitForEndOfFrame
    {
    }
}
