/*
 * Attack driver for WheelAgentRaidAI. While the AI flags an item or player attack, it sets the
 * animator's fight state and holds the agent. It fires the shot trigger at most once per
 * attackTime seconds, turns the body toward the target and aims the weapon. ShotEvent plays the
 * shot particle and sound when invoked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class WheelAgentRaidFight : AgentFight
{
    [Space(10)]
    public AudioClip shotSound;
    public ParticleSystem shotParticle;

    public float attackTime;
    private Animator animator;
    private NavMeshAgent agent;
    private RaidAgentAI agentAI;
    private AudioSource audioSource;

    private bool nextAttack = true;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agentAI = GetComponent<RaidAgentAI>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // Copies damage into the shot's AttackInfo.
        shotParticle.GetComponent<AttackInfo>().damage = damage;
    }

    private void OnEnable()
    {
        // Resets the cooldown for reuse, since deactivation stops a running coroutine before
        // nextAttack is restored.
        StopAllCoroutines();
        nextAttack = true;
    }

    private void Update()
    {
        if (agentAI.attackItem || agentAI.attackPlayer)
        {
            animator.SetBool("fight", true);
        }
        else
        {
            animator.SetBool("fight", false);
            return;
        }

        StartAttack();
        Shot();
        RoatateToTarget();
        RotateWeaponToTarget();
    }

    private void StartAttack()
    {
        agent.isStopped = true;
        agent.ResetPath();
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

    private void RoatateToTarget()
    {
        // The player outranks an item when both flags are set.
        if (agentAI.attackPlayer)
        {
            RotateToObject(PlayerController.instance.transform.position);
        }
        else if (agentAI.attackItem)
        {
            RotateToObject(agentAI.target.transform.position);
        }
    }

    private void RotateWeaponToTarget()
    {
        // The weapon is the AI's raycatsPoint, the same transform ViewRaidTrigger casts from, so
        // aiming it also turns that ray origin.
        Transform weapon = agentAI.raycatsPoint;

        if (agentAI.attackPlayer)
        {
            // Against the player, the weapon rests at its local default; against an item, it
            // points at the item collider's bounds centre.
            weapon.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            if (agentAI.target != null && agentAI.attackItem)
            {
                Vector3 shotPosition = agentAI.target.GetComponent<Collider>().bounds.center;
                RotateWeapon(weapon, shotPosition);
            }
            else
            {
                weapon.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }
}
