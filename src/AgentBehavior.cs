/*
 * Stores a patrol or chase mode picked in the inspector and caches the player's transform at
 * Start.
 */
using UnityEngine;

public class AgentBehavior : MonoBehaviour
{
    public enum Behaviour { patrol, chase }
    public Behaviour currentBehaviour;
    private Transform player;

    private void Start()
    {
        player = PlayerController.instance.transform;
    }

    private void Update()
    {
    }
}
