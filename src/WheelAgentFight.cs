/*
 * Attack driver for WheelAgentAI. While the AI's attacking flag is set, each frame it stops the
 * agent, clears its path, turns toward the player and fires the shot trigger at most once per
 * attackTime seconds. ShotEvent plays the shot particle and sound when invoked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class WheelAgentFight : AgentFight
{   
    [Space(10)]
    public AudioClip shotSound;
    public ParticleSystem shotParticle;

    public float attackTime;
    private Animator animator;
    private NavMeshAgent agent;
    private AgentAI agentAI;
    private AudioSource audioSource;

    private bool nextAttack = true;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agentAI = GetComponent<AgentAI>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // Copies damage into the shot's AttackInfo so the shot carries this agent's value.
        shotParticle.GetComponent<AttackInfo>().damage = damage;
    }

    private void OnEnable()
    {
        // Deactivation stops coroutines, which could leave nextAttack false; resetting it lets a
        // re-enabled enemy fire again.
        StopAllCoroutines();
        nextAttack = true;
    }

    private void Update()
    {
        if (!agentAI.attacking) 
        {
            return;
        }

        StartAttack();
        Shot();
    }

    private void StartAttack()
    {
        agent.isStopped = true;
        agent.ResetPath();
        RotateToObject(PlayerController.instance.transform.position);
    }

    private void Shot()
    {
        if (nextAttack)
        {
            StartCoroutine(AttackCoroutine());
        }
    }

    private IEnumerator AttackCoroutine()
    {
        nextAttack = false;
        animator.SetTrigger("shot");
        yield return new WaitForSeconds(attackTime);
        nextAttack = true;
    }

    private void ShotEvent()
    {
        shotParticle.Play();
        audioSource.PlayOneShot(shotSound, 0.25f);
    }
}
