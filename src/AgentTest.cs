using UnityEngine;
using UnityEngine.AI;

public class AgentTest : MonoBehaviour
{
    private NavMeshAgent agent;
    public bool chase;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        // Debug helper that follows the player while chase is set.
        if (chase)
        {
            SetTarget();
        }
    }

    public void SetTarget()
    {
        agent.destination = PlayerController.instance.transform.position;
    }
}
