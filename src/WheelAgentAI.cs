/*
 * A ranged wheeled enemy whose body follows the NavMeshAgent's simulated position directly. Each
 * Update turns that motion into animator parameters. It then runs, in order, a line-of-sight
 * check, the chase, the attack decision, the outline and the return to the spawner.
 * WheelAgentFight reads the attacking flag set here and stops the agent and clears its path;
 * ChasePlayer restarts it once attacking ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class WheelAgentAI : AgentAI, IAgent
{
    private Animator animator;
    private NavMeshAgent agent;
    private Transform player;
    private Outline outline;

    private Vector2 smoothDeltaPosition = Vector2.zero;
    private Vector2 velocity = Vector2.zero;
    private float speedSmoothTime = 0.3f;

    private Vector3 lastPlayerPositon = Vector3.zero;

    private Spawner _currentSpawner;

    public Spawner currentSpawner
    {
        get { return _currentSpawner; }
        set { _currentSpawner = value; }
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // The agent only simulates; OnAnimatorMove copies its position to the transform.
        agent.updatePosition = false;
        player = PlayerController.instance.transform;
        outline = GetComponent<Outline>();
        CreateViewTrigger();
    }

    private void Update()
    {
        Vector3 nextPosition = agent.nextPosition - transform.position;
        float deltaX = Vector3.Dot(transform.right, nextPosition);
        float deltaY = Vector3.Dot(transform.forward, nextPosition);
        Vector2 deltaPosition = new Vector2(deltaX, deltaY);

        // Same smoothing as AgentController: about 11% of the new gap per frame at 60 fps.
        float smooth = Mathf.Min(1.0f, Time.deltaTime / 0.15f);
        smoothDeltaPosition = Vector2.Lerp(smoothDeltaPosition, deltaPosition, smooth);

        if (Time.deltaTime > 1e-5f)
        {
            velocity = smoothDeltaPosition / Time.deltaTime;
        }

        // Unlike AgentController, stopping distance is not part of the arrival test.
        bool shouldMove = velocity.magnitude > 0.5f && agent.remainingDistance > agent.radius;

        animator.SetBool("move", shouldMove);

        // Damped over 0.3 s so the blend parameters ease rather than jump.
        animator.SetFloat("velx", velocity.x, speedSmoothTime, Time.deltaTime);
        animator.SetFloat("vely", velocity.y, speedSmoothTime, Time.deltaTime);

        CheckBeforeAttack();
        ChasePlayer();
        AttackPlayer();
        SetOutline();
        Unactive();
    }

    private void OnAnimatorMove()
    {
        transform.position = agent.nextPosition;
    }

    public void SetPatrolTarget(Vector3 target)
    {
        if (chasePlayer) { return; }
        agent.isStopped = false;
        agent.destination = target;
    }

    private void Unactive()
    {
        if (currentSpawner == null)
        {
            return;
        }

        // Calls the spawner's UnactiveEnemy only when the enemy is neither chasing nor attacking
        // and its spawner is inactive.
        if (!chasePlayer && !attacking && !currentSpawner.isActive)
        {
            currentSpawner.UnactiveEnemy();
        }
    }

    private void SetOutline()
    {
        if (outline != null && chasePlayer)
        {
            outline.enabled = true;
            return;
        }

        if (outline != null && !chasePlayer)
        {
            outline.enabled = false;
        }
    }

    private void ChasePlayer()
    {
        if (!chasePlayer || attacking) { return; }

        // The path is recomputed only after the player moves, or after an attack stopped the agent
        // and reset its path.
        if (Compare.Vector(player.position, lastPlayerPositon) && !agent.isStopped) { return; }

        // Clears a stop left by an attack before sending the new destination.
        agent.isStopped = false;
        agent.destination = GetDestinationArea();
        lastPlayerPositon = player.position;
    }

    private void AttackPlayer()
    {
        float distance = PlayerDistance();

        // Attack starts below startAttackDistance with a clear line and stops beyond
        // endAttackDistance or when blocked. In between, the state holds: with 5 and 8, an agent
        // at 6 keeps doing what it did.
        if (distance < startAttackDistance && !hasObstacle)
        {
            animator.SetBool("fight", true);
            attacking = true;
        }
        else if (distance > endAttackDistance || hasObstacle)
        {
            animator.SetBool("fight", false);
            attacking = false;
        }
    }

    private void CheckBeforeAttack()
    {
        if (!chasePlayer) { return; }

        Vector3 from = shotPosition.position;
        Vector3 dest = PlayerController.instance.transform.position;
        // Level with the shot point, so the cast runs horizontally.
        dest.y = from.y;

        Vector3 distance = dest - from;
        Ray ray = new Ray(from, distance);
        Debug.DrawRay(from, distance.normalized * endAttackDistance);

        // The line counts as clear only if the first viewMask hit within endAttackDistance is on
        // layer 11; hitting nothing also counts as an obstacle.
        if (Physics.SphereCast(ray, 0.1f, out RaycastHit hit, endAttackDistance, viewMask) && hit.transform.gameObject.layer == 11)
        {
            hasObstacle = false;
        }
        else
        {
            hasObstacle = true;
        }
    }

    private Vector3 GetDestinationArea()
    {
        // Snaps to the nearest NavMesh point within 4 units, falling back to the raw position.
        if (NavMesh.SamplePosition(player.position, out NavMeshHit hit, 4f, NavMesh.AllAreas))
        {
            return hit.position;
        }
        else
        {
            return player.position;
        }
    }

    private void CreateViewTrigger()
    {
        GameObject ViewTrigger = new GameObject("ViewTrigger");
        ViewTrigger.transform.SetParent(transform, false);
        // The chase trigger uses ignoreRadius, while ViewTrigger still requires the player within
        // viewRadius.
        ViewTrigger.AddComponent<SphereCollider>().radius = ignoreRadius;
        ViewTrigger.GetComponent<SphereCollider>().isTrigger = true;
        ViewTrigger.layer = 16;
        ViewTrigger.AddComponent<ViewTrigger>().agent = this;
    }

    private float PlayerDistance()
    {
        return Vector3.Distance(transform.position, player.position);
    }
}
