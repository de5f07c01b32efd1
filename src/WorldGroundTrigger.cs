/*
 * An invisible trigger that sends a player falling into it back to targetPlace, refreshes the
 * oxygen fog effect and re-enables movement.
 */
using UnityEngine;

public class WorldGroundTrigger : MonoBehaviour {
    public Transform targetPlace;
    private Transform player;
    PlayerController playerController;
    CharacterController characterController; 

    void Start() {
        gameObject.GetComponent<Renderer>().enabled = false;
        player = PlayerController.instance.transform;
        playerController = PlayerController.instance;
        characterController = player.GetComponent<CharacterController>();
    }
    
    void TeleportPlayer() {
        // The CharacterController is switched off around the move because, while enabled, it can
        // override a direct position change.
        characterController.enabled = false;
        player.transform.position = targetPlace.position;
        characterController.enabled = true;
        
        Oxygen.instance.RefreshFogOxygenEffect();
        playerController.canMove = true;
    }

    /// <summary>
    /// Only the player (layer 11) falling in is teleported back.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == 11)
            TeleportPlayer();
    }
}
