using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static World;

public class CatBehaviourTests
{
    // A new scene: the player tagged "Player" at playerPosition, the global "Crouched" unless null, and a cat at
    // the origin facing +z with its random features off.
    static (CatBehaviour cat, Transform player) Scene(Vector3 playerPosition, bool? crouched = false)
    {
        // This must come first: it clears the objects, coroutines and axes, and through
        // SceneEmptied it drops "Crouched", so crouched: null really leaves the variable
        // undefined.
        Engine.EmptyScene();
        var player = Place("Player", playerPosition);
        player.tag = "Player";
        player.AddComponent<PlayMakerFSM>();
        if (crouched.HasValue)
        {
            FsmVariables.GlobalVariables.AddFsmBool("Crouched", crouched.Value);
        }
        var catObject = new GameObject("Cat");
        catObject.AddComponent<NavMeshAgent>();
        var cat = catObject.AddComponent<CatBehaviour>();
        cat.WaitAtPoint = false;
        cat.CanGetBored = false;
        return (cat, player.transform);
    }

    /// <summary>
    /// Behind starts the player 1.5 units behind a cat that faces +z; Far puts the player 50 units
    /// back, for cases where the player should play no part.
    /// </summary>
    static readonly Vector3 Behind = new Vector3(0, 0, -1.5f);
    static readonly Vector3 Far = new Vector3(0, 0, -50);

    [Fact]
    public void FleesAStandingPlayerBehindIt()
    {
        var (cat, player) = Scene(Behind);
        // 0.5 s is 30 frames of 1/60 s, after which the cat must be over 3 units from a player who
        // started 1.5 units away.
        Run(0.5f);
        Assert.True(Vector3.Distance(cat.transform.position, player.position) > 3f);
    }

    [Fact]
    public void SeesACrouchedPlayerOrOneWithoutTheVariableOnlyAhead()
    {
        // Behind a cat that faces +z, a crouched player and a player without the variable both
        // leave the cat at the origin, within Near's 0.11.
        var (cat, _) = Scene(Behind, crouched: true);
        Run(1);
        Near(Vector3.zero, cat.transform.position);

        (cat, _) = Scene(Behind, crouched: null);
        Run(1);
        Near(Vector3.zero, cat.transform.position);

        (cat, _) = Scene(new Vector3(0, 0, 1.5f), crouched: true);
        Run(0.5f);
        Assert.True(cat.transform.position.z < -1f);
    }

    [Fact]
    public void FleesARepellent()
    {
        var (cat, _) = Scene(Far);
        var repellent = Place("Repellent", new Vector3(1, 0, 0)).AddComponent<Repellent>();
        Run(0.5f);
        Assert.True(Vector3.Distance(cat.transform.position, repellent.transform.position) > 2.5f);
    }

    [Fact]
    public void GoesForATreatAndBackOnceItIsGone()
    {
        var (cat, _) = Scene(Far);
        var treat = Place("Treat", new Vector3(2, 0, 0)).AddComponent<Treat>();
        // The treat is at (2, 0, 0); moving it 50 units off afterwards stands for its being gone,
        // and the cat must then be back at the origin within a second.
        Run(2);
        Near(treat.transform.position, cat.transform.position);

        treat.transform.position = new Vector3(50, 0, 0);
        Run(1);
        Near(Vector3.zero, cat.transform.position);
    }

    [Fact]
    public void ComesBackAfterTheEscapeEndsOrAfterTimeBeforeAlwaysReturn()
    {
        var (cat, player) = Scene(Behind);
        Run(0.3f);
        // After 0.3 s of fleeing the player is sent Far; by 4.3 s the cat is home and stays there
        // for the next second.
        player.position = Far;
        Run(4);
        Near(Vector3.zero, cat.transform.position);
        Run(1);
        Near(Vector3.zero, cat.transform.position);

        (cat, player) = Scene(Behind);
        // With both escape distances at 50 the flight cannot end by distance, yet z must fall by
        // over 1 in the half second after 3.9 s and reach the origin by 9.4 s.
        cat.MinDistanceEscaping = cat.MaxDistanceEscaping = 50;
        Run(0.3f);
        player.position = Far;
        Run(3.6f);
        float farthest = cat.transform.position.z;
        Run(0.5f);
        Assert.True(cat.transform.position.z < farthest - 1f);
        Run(5);
        Near(Vector3.zero, cat.transform.position);
    }

    [Fact]
    public void HesitatesAtAPathPointAndGetsBored()
    {
        var (cat, _) = Scene(Behind);
        cat.WaitAtPoint = true;
        // A certain 0.5 s wait keeps the cat at the origin at 0.4 s, although the player is behind
        // it, and by 0.8 s it has fled past z = 0.5.
        cat.WaitProbability = 100;
        cat.MinWaitTime = cat.MaxWaitTime = 0.5f;
        Run(0.4f);
        Near(Vector3.zero, cat.transform.position);
        Run(0.4f);
        Assert.True(cat.transform.position.z > 0.5f);

        (cat, _) = Scene(Behind);
        cat.CanGetBored = true;
        cat.TimeBeforeBored = 0.2f;
        cat.MinDistanceEscaping = cat.MaxDistanceEscaping = 5;
        Run(0.6f);
        // Bored after 0.2 s, the cat must have moved sideways to x > 0.1, which fleeing straight
        // along +z would not give.
        Assert.True(cat.transform.position.x > 0.1f);
    }

    [Fact]
    public void IgnoresThePlayerWhileDisabled()
    {
        var (cat, player) = Scene(Behind);
        cat.DisableCat();
        Run(1);
        Near(Vector3.zero, cat.transform.position);

        cat.EnableCat();
        Run(0.5f);
        Assert.True(Vector3.Distance(cat.transform.position, player.position) > 3f);
    }
}
