using UnityEngine;
using UnityEngine.AI;

public class BoysWalking : MonoBehaviour
{
    public GameObject destination;
    NavMeshAgent nav;
    public bool isReadyToWalk;
    // Start is called before the first frame update
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
            if (isReadyToWalk)
            {
                nav.SetDestination(destination.transform.position);
                // Cleared after one call, so the path is requested once per trigger instead of
                // every frame.
                isReadyToWalk = false;
            }
    }
}
