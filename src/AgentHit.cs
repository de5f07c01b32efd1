/*
 * A melee hitbox that, once armed through canHit, plays a random hit sound when a layer 11
 * collider enters it. It subtracts the linked AgentFight's damage from that collider's
 * PlayerStats.currentHealth, then disarms itself until canHit is set again.
 */
using UnityEngine;

public class AgentHit : MonoBehaviour
{
    [HideInInspector] public AgentFight agentFight;
    private Collider hitbox;
    [HideInInspector] public bool canHit;

    private void Start()
    {
        hitbox = GetComponent<Collider>();
    }

    private void PlayHitSound()
    {
        int HitSoundsLenght = agentFight.HitSounds.Length;

        // Needs an AudioSource on the AgentFight's object and at least one clip; Random.Range
        // excludes the upper bound, so the index stays inside the array.
        if (agentFight.GetComponent<AudioSource>() != null && HitSoundsLenght > 0)
        {
            int random = Random.Range(0, HitSoundsLenght);
            AudioClip sound = agentFight.HitSounds[random];
            agentFight.GetComponent<AudioSource>().PlayOneShot(sound, 0.5f);
        }
    }

    private void AddParticle()
    {
        int HitParticlesLenght = agentFight.HitParticles.Length;
        if (HitParticlesLenght > 0)
        {
            int random = Random.Range(0, HitParticlesLenght);
            GameObject particle = Instantiate(agentFight.HitParticles[random]);
            particle.transform.position = hitbox.bounds.center;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11 && agentFight != null && canHit)
        {
            canHit = false;
            PlayHitSound();
            var playerStats = other.GetComponent<PlayerStats>();
            if (playerStats != null) { playerStats.currentHealth -= agentFight.damage; }
        }
    }
}
