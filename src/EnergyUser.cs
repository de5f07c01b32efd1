/*
 * Draws power from nearby batteries for an IEnergyUser component on the same GameObject. Each
 * second while hasEnergy is false, it links new batteries within reach and takes requiredEnergy
 * from the first one holding enough. It then reports the outcome through GetEnergy.
 * TakeEnergyInstant makes one such attempt at once and sets hasEnergy to its result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnergyUser : EnergyItem
{
    public int requiredEnergy;

    List<Collider> energyStores = new List<Collider>();


    public bool hasEnergy;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(EnergyCoroutine());
    }

    IEnumerator EnergyCoroutine() {
        while (true) {
            // Once hasEnergy is true, no more attempts are made here. Within this class only
            // TakeEnergyInstant can set it back to false.
            if (!hasEnergy) {
                CheckItemsAround();
                TakeEnergy();
                // GetEnergy is called even when no battery had enough energy.
                gameObject.GetComponent<IEnergyUser>().GetEnergy(this);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    void CheckItemsAround() {
        energyStores = energyStores.Where(item => item != null).ToList();
        LayerMask layerMask = 1 << 12;
        foreach (Collider col in Physics.OverlapSphere(transform.position, 5f, layerMask)) {
            if (col.gameObject.HasComponent<Battery>() && !energyStores.Contains(col)) {
                energyStores.Add(col);
                ConnectionMap.instance.AddConection(gameObject, col.gameObject);
            }
        }
    }

    void TakeEnergy() {
        foreach (Collider col in energyStores) {
            Battery battery = col.GetComponent<Battery>();
            // A battery is used only if it holds the whole amount; energy is never split across
            // batteries.
            if (battery.amount >= requiredEnergy) {
                battery.amount -= requiredEnergy;
                hasEnergy = true;
                break;
            }
        }
    }

    public void TakeEnergyInstant() {
        bool instHasEnergy = false;
        CheckItemsAround();
        foreach (Collider col in energyStores) {
            Battery battery = col.GetComponent<Battery>();
            if (battery.amount >= requiredEnergy) {
                battery.amount -= requiredEnergy;
                instHasEnergy = true;

                break;
            }
        }
        // Unlike TakeEnergy, a failed attempt here clears hasEnergy.
        hasEnergy = instHasEnergy;
        gameObject.GetComponent<IEnergyUser>().GetEnergy(this);
    }
}
