/*
 * Places the player at a point, switching the CharacterController off during the move so it does
 * not override the position, and re-enables movement.
 */
using UnityEngine;

public static class TeleportManager
{
    public static void TeleportToPoint(Vector3 point)
    {
        Transform player = PlayerController.instance.transform;
        PlayerController controller = PlayerController.instance;
        CharacterController characterController = player.GetComponent<CharacterController>();

        characterController.enabled = false;
        player.transform.position = point;
        characterController.enabled = true;
        controller.canMove = true;
    }
}
