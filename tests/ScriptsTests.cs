/*
 * Checks the smaller scripts one scene at a time: a cat that runs from a nearby player, a cat that
 * walks to a set goal, two kinds of player driven by input axes, and a waypoint's gizmo. Each
 * scene starts from Engine.EmptyScene, input comes from Engine.SetAxis, and console output is
 * captured where a script logs or draws.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static World;

public class ScriptsTests
{
    static GameObject RunawayCat(Vector3 playerPosition)
    {
        Engine.EmptyScene();
        var cat = Place("Cat", Vector3.zero);
        cat.AddComponent<NavMeshAgent>();
        // The player is untagged here; the script gets it through its Player field.
        cat.AddComponent<Cat_Run_Away>().Player = Place("Player", playerPosition);
        return cat;
    }

    [Fact]
    public void SimpleCatRunsAwayFromAPlayerInRangeOnly()
    {
        // A player 2 units away sends the cat past z = 4 within 2 s; at 5 units the cat stays
        // within 0.11 of the origin.
        var cat = RunawayCat(new Vector3(0, 0, -2));
        Run(2);
        Assert.True(cat.transform.position.z > 4f);

        cat = RunawayCat(new Vector3(0, 0, -5));
        Run(1);
        Near(Vector3.zero, cat.transform.position);
    }

    [Fact]
    public void SimpleCatWalksToItsGoalOrLogsWithoutAnAgent()
    {
        Engine.EmptyScene();
        var goal = Place("Waypoint", new Vector3(3, 0, 4));
        var cat = Place("Cat", Vector3.zero);
        cat.AddComponent<NavMeshAgent>();
        // This sets the private field by reflection, as the serializer would from the scene.
        typeof(Cat_Walk_To_Goal).GetField("_destination", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(cat.AddComponent<Cat_Walk_To_Goal>(), goal.transform);
        Run(3);
        Near(goal.transform.position, cat.transform.position);

        Engine.EmptyScene();
        // This object has no NavMeshAgent, and the error is expected on the stub's Console.Error,
        // so that stream is swapped for a StringWriter and restored in finally even if a frame
        // throws.
        Place("Lost cat", Vector3.zero).AddComponent<Cat_Walk_To_Goal>();
        TextWriter standardError = Console.Error;
        var error = new StringWriter();
        Console.SetError(error);
        try
        {
            Run(0.1f);
        }
        finally
        {
            Console.SetError(standardError);
        }
        Assert.Contains("Nav Mesh Component not attached to: Lost cat", error.ToString());
    }

    [Fact]
    public void TemporaryPlayerMovesWithTheAxes()
    {
        Engine.EmptyScene();
        var player = Place("Temp Player", Vector3.zero).AddComponent<TempPlayer>();
        Engine.SetAxis("Horizontal", 1);
        Engine.SetAxis("Vertical", -0.5f);
        Run(1);
        // One second of Horizontal 1 and Vertical -0.5 ends at (2, 0, -1), that is 2 units a
        // second per unit of axis.
        Near(new Vector3(2, 0, -1), player.transform.position);
    }

    static Script_PlayerController1stPerson FirstPersonPlayer(Vector3 position)
    {
        Engine.EmptyScene();
        // The cursor state is static and EmptyScene leaves it alone, so it is reset here to make
        // the lock assertion depend on this player alone.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        var player = Place("Player", position).AddComponent<Script_PlayerController1stPerson>();
        player.playerCamera = Place("Camera", position).AddComponent<Camera>();
        return player;
    }

    [Fact]
    public void FirstPersonPlayerLocksTheCursorTurnsAndWalksAlongItsFacing()
    {
        var player = FirstPersonPlayer(Vector3.zero);
        Engine.SetAxis("Mouse X", 1);
        // 45 frames of Mouse X 1 turn the player 90°, from +z to +x.
        Run(0.75f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Near(Vector3.right, player.transform.forward);

        Engine.SetAxis("Mouse X", 0);
        Engine.SetAxis("Vertical", 1);
        Run(1);
        // One second of Vertical 1 then moves it 11.5 units along its new facing, +x, not along
        // +z.
        Near(new Vector3(11.5f, 0, 0), player.transform.position);
    }

    [Fact]
    public void FirstPersonPlayerPitchIsClampedGravityStopsAtTheGroundAndCanMoveFreezes()
    {
        var player = FirstPersonPlayer(new Vector3(0, 3, 0));
        Engine.SetAxis("Mouse Y", -1);
        Run(0.5f);
        // Starting 3 units up, the player is between 0.2 and 0.8 after 0.5 s of falling, and by 1
        // s it rests at exactly y = 0, while Mouse Y -1 has tilted the camera down and stopped at
        // 45°.
        Assert.InRange(player.transform.position.y, 0.2f, 0.8f);
        Run(0.5f);
        Vector3 look = player.playerCamera.transform.forward;
        Assert.Equal(45f, Vector3.Angle(Vector3.forward, look), 2);
        Assert.True(look.y < 0f);
        Assert.Equal(0f, player.transform.position.y);

        player = FirstPersonPlayer(new Vector3(0, 0.001f, 0));
        // With canMove off, a second of full forward and Mouse X input leaves position and facing
        // unchanged, and the 0.001 height settles to the ground.
        player.canMove = false;
        Engine.SetAxis("Vertical", 1);
        Engine.SetAxis("Mouse X", 1);
        Run(1);
        Near(Vector3.zero, player.transform.position);
        Assert.Equal(0f, player.transform.position.y);
        Near(Vector3.forward, player.transform.forward);
    }

    [Fact]
    public void WaypointDrawsARedWireSphere()
    {
        Engine.EmptyScene();
        Place("Waypoint", new Vector3(1, 2, 3)).AddComponent<Waypoint>();
        TextWriter standardOutput = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Engine.DrawGizmos();
        }
        finally
        {
            Console.SetOut(standardOutput);
        }
        // The expected text follows the stub formats: the position with two decimals, radius 1,
        // and Color.red as RGBA with three decimals.
        Assert.Equal("Gizmos: wire sphere at (1.00, 2.00, 3.00) radius 1 color RGBA(1.000, 0.000, 0.000, 1.000)",
            output.ToString().Trim());
    }
}
