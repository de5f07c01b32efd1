/*
 * Extra range tests for cut and mine targets. Each checks whether the target's own collider
 * overlaps a sphere on the Interaction layer, centred height units above the player.
 */
using UnityEngine;

public class InteractionCalculation : MonoBehaviour {
    public float height = 1.1f;
    Transform player;

    public float cutRadius = 1.35f;
    public float mineRadius = 1.22f;

    public static InteractionCalculation instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        player = PlayerController.instance.transform;
    }

    public bool CheckCutInteraction(GameObject target) {
        LayerMask mask = LayerMask.GetMask("Interaction");
        // Matching compares GameObjects, so a target whose collider sits on a child object never
        // matches.
        foreach(Collider item in Physics.OverlapSphere(player.position + new Vector3(0,height,0), cutRadius, mask)) {
            if(item.gameObject == target) {
                return true;
            }
        }

        return false;
    }

    public bool CheckMineInteraction(GameObject target) {
        LayerMask mask = LayerMask.GetMask("Interaction");
        // Same test with mineRadius, 1.22 by default, against 1.35 for cutting.
        foreach(Collider item in Physics.OverlapSphere(player.position + new Vector3(0,height,0), mineRadius, mask)) {
            if(item.gameObject == target) {
                return true;
            }
        }

        return false;
    }
}
