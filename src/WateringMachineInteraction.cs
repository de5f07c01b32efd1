/*
 * Machine that waters nearby farms using energy from batteries. Every two seconds, if it holds no
 * charge, it links batteries within 5 units and takes requiredEnergy from the first one with
 * enough, showing the bolt icon if none could pay. With a charge, it asks each farm within
 * wateringRadius to water itself. The charge is spent only when at least one farm took water.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WateringMachineInteraction : Interactable
{
    public ParticleSystem waterParticle;
    public GameObject boltIcon;
    public float wateringRadius = 2f;
    public int requiredEnergy;
    public bool hasEnergy;

    private List<Collider> energyStores = new List<Collider>();
    void Start()
    {
        StartCoroutine(EnergyCoroutine());
    }

    public override void Interaction()
    {
        base.Interaction();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void GetFarms()
    {
        bool watered = false;
        var layerMask = 1 << 12;
        var colliders = Physics.OverlapSphere(transform.position, wateringRadius, layerMask);
        foreach (Collider collider in colliders)
        {
            var obj = collider.gameObject;
            // Colliders on layer 12 without a FarmInteraction are skipped.
            if (!obj.HasComponent<FarmInteraction>())
                continue;
            var farm = obj.GetComponent<FarmInteraction>();
            if(farm.AutoAddWater())
                watered = true;
        }

        // If no farm needed water, the charge is kept for the next tick.
        if (watered)
        {
            hasEnergy = false;
            if(!waterParticle.isPlaying)
                waterParticle.Play();
        }
    }

    public void UseEnergy()
    {
        if (!hasEnergy) return;
        GetFarms();
    }

    IEnumerator EnergyCoroutine()
    {
        while (true)
        {
            if (!hasEnergy)
            {
                CheckItemsAround();
                TakeEnergy();
            }

            UseEnergy();
            yield return new WaitForSeconds(2f);
        }
    }

    void CheckItemsAround()
    {
        energyStores = energyStores.Where(item => item != null).ToList();
        var layerMask = 1 << 12;
        var colliders = Physics.OverlapSphere(transform.position, 5f, layerMask);
        foreach (Collider collider in colliders)
        {
            if (collider.gameObject.HasComponent<Battery>() && !energyStores.Contains(collider))
            {
                energyStores.Add(collider);
                ConnectionMap.instance.AddConection(this.gameObject, collider.gameObject);
            }
        }
    }
    void TakeEnergy()
    {
        foreach (Collider collider in energyStores)
        {
            var battery = collider.GetComponent<Battery>();
            if (battery.amount >= requiredEnergy)
            {
                battery.amount -= requiredEnergy;
                hasEnergy = true;
                // Stops at the first battery able to pay, so one tick draws from only one battery.
                break;
            }
        }

        // The icon reflects the result of this attempt: it is shown when no battery could pay.
        if (!hasEnergy)     
            boltIcon.SetActive(true);
        else
            boltIcon.SetActive(false);
    }
}
