/*
 * Raid variant of the wheeled enemy. It wanders random points around its spawner, halts when a
 * target item is chosen, and chases and attacks the player. It returns to the pool when the player
 * is 70 or more units away. Update shares WheelAgentAI's motion-to-animator step, then runs the
 * decision steps in order. WheelAgentRaidFight acts on the flags they set.
 */
using UnityEngine;
using UnityEngine.AI;

public class WheelAgentRaidAI : RaidAgentAI
{
    private Animator animator;
    private NavMeshAgent agent;
    private Transform player;
    private Outline outline;
    private Vector2 smoothDeltaPosition = Vector2.zero;
    private Vector2 velocity = Vector2.zero;
    private float speedSmoothTime = 0.3f;

    private void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agent.updatePosition = false;
        player = PlayerController.instance.transform;
        outline = GetComponent<Outline>();
        CreateViewTrigger();
    }

    private void OnEnable()
    {
        // Runs on each activation; the null check covers an enemy not yet given a spawner.
        agentActive = true;

        if (raidSpawner != null)
        {
            currentDestination = raidSpawner.transform.position;
        }
    }


    private void Update()
    {
        Vector3 nextPosition = agent.nextPosition - transform.position;
        float deltaX = Vector3.Dot(transform.right, nextPosition);
        float deltaY = Vector3.Dot(transform.forward, nextPosition);
        Vector2 deltaPosition = new Vector2(deltaX, deltaY);

        float smooth = Mathf.Min(1.0f, Time.deltaTime / 0.15f);
        smoothDeltaPosition = Vector2.Lerp(smoothDeltaPosition, deltaPosition, smooth);

        if (Time.deltaTime > 1e-5f)
        {
            velocity = smoothDeltaPosition / Time.deltaTime;
        }

        bool shouldMove = velocity.magnitude > 0.5f && agent.remainingDistance > agent.radius;

        animator.SetBool("move", shouldMove);

        animator.SetFloat("velx", velocity.x, speedSmoothTime, Time.deltaTime);
        animator.SetFloat("vely", velocity.y, speedSmoothTime, Time.deltaTime);

        CheckPlayerDistance();
        SetDestination();
        ChasePlayer();
        AttackPlayer();
        AttackItem();
    }

    private void OnAnimatorMove()
    {
        transform.position = agent.nextPosition;
    }

    private void SetDestination()
    {
        if (!agentActive || chasePlayer) { return; }

        // A chosen item halts the agent; WheelAgentRaidFight then clears its path.
        if (target != null)
        {
            agent.isStopped = true;
        }

        // Within 2 units of the current point, a new random point around the spawner is picked.
        if (Vector3.Distance(transform.position, currentDestination) <= 2)
        {
            currentDestination = GetRandomDestination();
        }

        // Reassigned only on change, so the path is not requested again every frame.
        if (agent.destination != currentDestination)
        {
            agent.destination = currentDestination;
        }
    }

    private void ChasePlayer()
    {
        // While the player is being attacked, the fight script holds the agent, so chasing pauses.
        if (!chasePlayer || attackPlayer) { return; }

        if (agent.isStopped)
        {
            agent.isStopped = false;
        }

        agent.destination = player.position;
    }

    private void AttackPlayer()
    {
        if (!chasePlayer) { return; }

        float distance = Vector3.Distance(transform.position, PlayerController.instance.transform.position);

        // Attack starts below startAttackDistance and stops beyond endAttackDistance; in between,
        // the flag keeps its value.
        if (distance < startAttackDistance)
        {
            attackPlayer = true;
        }
        else if (distance > endAttackDistance)
        {
            attackPlayer = false;
        }
    }

    private void AttackItem()
    {
        // Attacks an item only when not busy with the player and a target exists.
        if (chasePlayer || attackPlayer || target == null)
        {
            attackItem = false;
            return;
        }

        attackItem = true;
    }

    private void CheckPlayerDistance()
    {
        float distance = Vector3.Distance(transform.position, PlayerController.instance.transform.position);

        if (distance >= 70)
        {
            UnactiveEnemy();
        }
    }

    private void CreateViewTrigger()
    {
        GameObject ViewTrigger = new GameObject("ViewTrigger");
        ViewTrigger.transform.SetParent(transform, false);
        ViewTrigger.AddComponent<SphereCollider>().radius = ignoreRadius;
        ViewTrigger.GetComponent<SphereCollider>().isTrigger = true;
        ViewTrigger.layer = 22;
        ViewTrigger.AddComponent<ViewRaidTrigger>().agent = this;
        // The kinematic Rigidbody lets the child trigger receive trigger messages without physics
        // moving it away from its parent.
        Rigidbody rb = ViewTrigger.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
    }
}
