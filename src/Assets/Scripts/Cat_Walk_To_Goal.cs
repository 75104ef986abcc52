/*
 * Sends the object's nav mesh agent toward the serialized destination transform once, at start;
 * nothing updates the destination later.
 */
using UnityEngine;
using UnityEngine.AI;

public class Cat_Walk_To_Goal : MonoBehaviour
{
    [SerializeField]
    private Transform _destination;
    private NavMeshAgent _navMeshAgent;

    // Use this for initialization
    void Start()
    {
        _navMeshAgent = GetComponent<NavMeshAgent>();

        // A missing agent only logs an error, and no destination is set.
        if (_navMeshAgent == null)
        {
            Debug.LogError("Nav Mesh Component not attached to: " + gameObject.name);
        }
        else
        {
            SetDestination();
        }
    }

    private void SetDestination()
    {
        // With no destination assigned, the agent is left without one.
        if (_destination != null)
        {
            Vector3 targetVector = _destination.transform.position;
            _navMeshAgent.SetDestination(targetVector);
        }
    }
}
