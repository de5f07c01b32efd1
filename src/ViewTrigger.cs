/*
 * Turns the owning agent's chase on while any collider stays inside and the player is within
 * viewRadius, and off when any collider exits.
 */
using UnityEngine;

public class ViewTrigger : MonoBehaviour
{
    [HideInInspector] public AgentAI agent;

    private void OnTriggerStay(Collider other)
    {
        if (Vector3.Distance(transform.position, PlayerController.instance.transform.position) < agent.viewRadius)
        {
            agent.chasePlayer = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        agent.chasePlayer = false;
    }
}
