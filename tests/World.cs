using System;
using UnityEngine;
using Xunit;

// The stand-in engine's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    const float Step = 1f / 60f;

    public static void Run(float seconds)
    {
        // Rounded so a duration not exact in float still runs a whole count of frames: 0.3 s gives
        // 18.
        for (int frame = 0; frame < Math.Round(seconds / Step); frame++)
        {
            Engine.Frame(Step);
        }
    }

    public static GameObject Place(string name, Vector3 position)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = position;
        return gameObject;
    }

    // Within the cat's default TargetReachedEpsilon, 0.1: a path point closer than that counts as reached.
    public static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) <= 0.11f, $"expected {expected}, was {actual}");
}
