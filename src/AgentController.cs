/*
 * Moves an enemy by root motion along a NavMeshAgent path. The agent only simulates the path, and
 * Movement turns the gap between agent and body into animator parameters. OnAnimatorMove then
 * places the body. While chasePlayer is set, Update retargets the player every frame and arms the
 * child AgentHit hitboxes, which Start links to this object's AgentFight.
 */
using UnityEngine;
using UnityEngine.AI;

public class AgentController : AgentAI, IAgent
{
    public bool hasTarget;
    public GameObject currentTraget;
    public float maxPlayerDistance = 1f;
    private Animator animator;
    private NavMeshAgent agent;
    private AgentFight agentFight;
    private AgentHit[] hitboxes;

    private Vector2 smoothPosition = Vector2.zero;
    private Vector2 velocity = Vector2.zero;

    public Spawner currentSpawner { get; set; }

    private void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agentFight = GetComponent<AgentFight>();

        // Off so the agent does not move the transform; OnAnimatorMove does.
        agent.updatePosition = false;
        CreateViewTrigger();

        hitboxes = GetComponentsInChildren<AgentHit>();
        foreach (AgentHit hit in hitboxes)
        {
            hit.agentFight = agentFight;
        }
    }

    private void Update()
    {
        Movement();

        if (chasePlayer)
        {
            agent.SetDestination(PlayerController.instance.transform.position);
        }

        // The melee hitboxes hurt only while the player is chased, once per contact.
        foreach (AgentHit hit in hitboxes)
        {
            hit.canHit = chasePlayer;
        }
    }

    private void Movement()
    {
        Vector3 nextPosition = agent.nextPosition - transform.position;
        float deltaX = Vector3.Dot(transform.right, nextPosition);
        float deltaY = Vector3.Dot(transform.forward, nextPosition);
        Vector2 deltaPosition = new Vector2(deltaX, deltaY);

        // The blend is frame time over 0.15 s, capped at 1: at 60 fps it is about 0.11, so the
        // smoothed gap closes about 11% per frame.
        float smooth = Mathf.Min(1.0f, Time.deltaTime / 0.15f);
        smoothPosition = Vector2.Lerp(smoothPosition, deltaPosition, smooth);

        if (Time.deltaTime > 1e-5f)
        {
            velocity = smoothPosition / Time.deltaTime;
        }

        // True when the player is at least maxPlayerDistance away, which is what allows moving.
        bool playerFarEnough = Vector3.Distance(PlayerController.instance.transform.position, transform.position) >= maxPlayerDistance;
        // Besides speed above 0.5, the path must still reach past radius plus stopping distance.
        bool shouldMove = velocity.magnitude > 0.5f && agent.remainingDistance > agent.radius + agent.stoppingDistance && playerFarEnough;
        // Relative to top speed, e.g. 1.75 over 3.5 gives 0.5.
        float animationSpeed = velocity.magnitude / agent.speed;

        animator.SetBool("CanMove", shouldMove);
        animator.SetFloat("Speed", animationSpeed);

        // Keeps the simulation near the body: a gap over the agent radius is cut to 90%, e.g. 1.0
        // with radius 0.5 becomes 0.9.
        if (nextPosition.magnitude > agent.radius)
        {
            agent.nextPosition = transform.position + 0.9f * nextPosition;
        }

        // Marks arrival within 0.8 of the destination; SetPatrolTarget clears it when it sets the
        // next point.
        if (agent.remainingDistance < 0.8f && !hasTarget)
        {
            hasTarget = true;
        }
    }

    public void SetPatrolTarget(Vector3 position)
    {
        if (chasePlayer) { return; }
        agent.destination = position;
        hasTarget = false;
    }

    private void OnAnimatorMove()
    {
        Vector3 position = animator.rootPosition;
        position.y = agent.nextPosition.y;
        transform.position = position;
    }

    private void CreateViewTrigger()
    {
        GameObject ViewTrigger = new GameObject("ViewTrigger");
        ViewTrigger.transform.SetParent(transform, false);
        ViewTrigger.AddComponent<SphereCollider>().radius = viewRadius;
        ViewTrigger.GetComponent<SphereCollider>().isTrigger = true;
        ViewTrigger.layer = 16;
        ViewTrigger.AddComponent<ViewTrigger>().agent = this;
    }
}
