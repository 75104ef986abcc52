/*
 * Makes a nav mesh agent flee the player: each frame the player is closer than EnemyDistanceRun,
 * the agent gets a new destination away from them.
 */
using UnityEngine;
using UnityEngine.AI;

public class Cat_Run_Away : MonoBehaviour
{
    private NavMeshAgent _navMeshAgent;
    public GameObject Player;
    public float EnemyDistanceRun = 4.0f;



    // Use this for initialization
    void Start()
    {
        _navMeshAgent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(transform.position , Player.transform.position) < EnemyDistanceRun)
        {
            Vector3 dirToPlayer = transform.position - Player.transform.position;
            // The target mirrors the player across the cat, e.g. a player 3 units east gives a
            // point 3 units west.
            Vector3 newPos = transform.position + dirToPlayer;
            _navMeshAgent.SetDestination(newPos);
        }
    }
}
