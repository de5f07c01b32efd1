/*
 * Once a second, links any new battery within reach with a permanent wire, then charges one
 * battery that is not yet full.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnergyProducer : MonoBehaviour
{
    public int energyPerSecond;

    public List<Collider> energyStores = new List<Collider>();

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AddEnergyCoroutine());
    }

    IEnumerator AddEnergyCoroutine() {
        while (true) {
            CheckItemsAround();
            AddEnergy();
            yield return new WaitForSeconds(1f);
        }
    }

    void CheckItemsAround() {
        // Drops colliders destroyed since the last tick, which Unity treats as null.
        energyStores = energyStores.Where(item => item != null).ToList();
        LayerMask layerMask = 1 << 12;
        // Only layer 12 within a 5-unit radius counts. Colliders already in the list are skipped,
        // so each battery is wired once.
        foreach (Collider col in Physics.OverlapSphere(transform.position, 5f, layerMask)) {
            if (col.gameObject.HasComponent<Battery>() && !energyStores.Contains(col)) {
                energyStores.Add(col);
                ConnectionMap.instance.AddConection(gameObject, col.gameObject);
            }
        }
    }

    void AddEnergy() {
        // Each second only the first non-full battery in list order gets energy, and the amount
        // setter clamps any excess.
        foreach(Collider col in energyStores) {
           Battery battery = col.GetComponent<Battery>();
            if (battery.amount < battery.maxAmount) {
                battery.amount += energyPerSecond;
                break;
            }
        }
    }
}
