using UnityEngine;
using UnityEngine.AI;

public class Extras : MonoBehaviour
{
    NavMeshAgent navAgent;
    public GameObject[] targets;
    float dist;
    // Start is called before the first frame update
    void Start()
    {
        navAgent = GetComponent<NavMeshAgent>();
        // Integer Random.Range excludes Length, so indices stay valid; targets must be non-empty.
        navAgent.SetDestination(targets[Random.Range(0,targets.Length)].transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        // Pick a new target once within 2 units of a complete path's end.
        if (dist != Mathf.Infinity && navAgent.pathStatus == NavMeshPathStatus.PathComplete && navAgent.remainingDistance < 2)
        {
            navAgent.SetDestination(targets[Random.Range(0, targets.Length)].transform.position);
        }
    }
}
