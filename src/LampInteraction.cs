/*
 * Lamp the player toggles on and off, powered from nearby batteries. A coroutine ticks once a
 * second. While the lamp holds no charge, it links batteries within 5 units and takes
 * requiredEnergy from the first one with enough. Each tick the lamp spends working uses up the
 * charge, and when no battery can pay, the next tick switches the lamp off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LampInteraction : Interactable
{
    public int requiredEnergy;
    public bool hasEnergy;
    private List<Collider> energyStores = new List<Collider>();
    public bool working;
    public Material lightOn;
    public Material lightOff;
    public GameObject lightOb;

    private Renderer glass;

    void Start()
    {
        glass = transform.Find("Glass").GetComponent<Renderer>();
        StartCoroutine(EnergyCoroutine());
    }

    public override void Interaction()
    {
        base.Interaction();
        SwitchLamp();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void SwitchLamp()
    {
        // The lamp toggles first. Switching on only lights it while a charge is held; otherwise
        // the else branch forces working back to false, so the lamp stays dark.
        working = !working;

        if (working && hasEnergy)
        {
            lightOb.SetActive(true);
            glass.sharedMaterial = lightOn;
        }
        else
        {
            working = false;                
            glass.sharedMaterial = lightOff;
            lightOb.SetActive(false);
        }
    }

    public void UseEnergy()
    {
        // A working lamp spends its charge each tick and an idle lamp keeps it. A working lamp
        // with no charge is switched off through SwitchLamp.
        if (working && hasEnergy)
            hasEnergy = false;
        else if (working)
            SwitchLamp();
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
            yield return new WaitForSeconds(1f);
        }
    }

    void CheckItemsAround()
    {
        // Drops entries whose batteries were destroyed before scanning again.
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
        // Example: with requiredEnergy 2 and batteries holding 1 and 5, the first is skipped and
        // the second is left at 3.
        foreach (Collider collider in energyStores)
        {
            var battery = collider.GetComponent<Battery>();
            if (battery.amount >= requiredEnergy)
            {
                battery.amount -= requiredEnergy;
                hasEnergy = true;
                return;
            }
        }
    }
}
