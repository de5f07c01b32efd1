/*
 * Plays a random footstep clip when Step is invoked, only if the animator's Speed is at least 0.5.
 * AgentController sets Speed as velocity over top speed.
 */
using UnityEngine;

public class EnemyFootstep : MonoBehaviour
{
    public AudioClip[] footsteps;
    private Animator animator;
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    private void Step()
    {
        if (animator.GetFloat("Speed") >= 0.5f)
        {
            int random = Random.Range(0, footsteps.Length);
            audioSource.PlayOneShot(footsteps[random]);
        }
    }
}
