// The engine's part, done in code: builds a scene with every script in it, runs seven seconds of frames at
// 1/60 s on the stand-in engine and prints where things are every half second.
using System;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.AI;

static GameObject Place(string name, float x, float z)
{
    var gameObject = new GameObject(name);
    gameObject.transform.position = new Vector3(x, 0, z);
    return gameObject;
}

var player = Place("Player", 0, -6);
player.tag = "Player";
player.AddComponent<Script_PlayerController1stPerson>().playerCamera = Place("Player Camera", 0, -6).AddComponent<Camera>();
player.AddComponent<PlayMakerFSM>();
// Added before the loop, so the global is already in place on the first frame.
FsmVariables.GlobalVariables.AddFsmBool("Crouched", false);

var cat = Place("Cat", 0, 0);
cat.AddComponent<NavMeshAgent>();
cat.AddComponent<CatBehaviour>();
Place("Treat", 10, 10).AddComponent<Treat>();
Place("Repellent", -10, 10).AddComponent<Repellent>();

var runawayCat = Place("Runaway Cat", 3, -3);
runawayCat.AddComponent<NavMeshAgent>();
runawayCat.AddComponent<Cat_Run_Away>().Player = player;

var waypoint = Place("Waypoint", -5, 5).AddComponent<Waypoint>();
var goalCat = Place("Goal Cat", -5, 0);
goalCat.AddComponent<NavMeshAgent>();
// As Unity's serializer sets the private [SerializeField] field from the scene.
typeof(Cat_Walk_To_Goal).GetField("_destination", BindingFlags.Instance | BindingFlags.NonPublic)
    .SetValue(goalCat.AddComponent<Cat_Walk_To_Goal>(), waypoint.transform);

var tempPlayer = Place("Temp Player", 10, -10).AddComponent<TempPlayer>();

// 420 frames at 1/60 s make the seven seconds.
for (int frame = 1; frame <= 420; frame++)
{
    // Walk toward the cat, back off, stand, then turn with the mouse.
    Engine.SetAxis("Vertical", frame <= 24 ? 1 : frame <= 48 ? -1 : 0);
    // Vertical is 1 for frames 1 to 24 (0.4 s) and -1 up to frame 48 (0.8 s). Mouse X is 1 from
    // frame 361 (t = 6 s), so only the last second turns the player.
    Engine.SetAxis("Mouse X", frame > 360 ? 1 : 0);
    Engine.Frame(1f / 60f);
    // Every 30 frames is half a second, which gives 14 lines from t = 0.5 s to 7.0 s.
    if (frame % 30 == 0)
    {
        Console.WriteLine($"t={frame / 60f:0.0}s player {player.transform.position} facing {player.transform.forward}"
            + $" | cat {cat.transform.position} | runaway cat {runawayCat.transform.position}"
            + $" | goal cat {goalCat.transform.position} | temp player {tempPlayer.transform.position}");
    }
}
// Called once after the loop, so the gizmos are drawn where things ended up.
Engine.DrawGizmos();
