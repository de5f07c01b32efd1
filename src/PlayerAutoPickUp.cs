/*
 * Picks up items tagged AutoPickUp when the player touches them, by controller collision or by
 * trigger, unless fight mode is active or another interaction is running; the item's TakeItem
 * receives this sound before AutoInteraction runs.
 */
using UnityEngine;

public class PlayerAutoPickUp : MonoBehaviour
{

	public AudioClip pickUpSound;

	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if(!hit.gameObject.CompareTag("AutoPickUp"))
			return;

		if(FightMode.instance.isActive || InteractionInfo.instance.currentInteraction != null)
			return;
			
		TakeItem takeItem = hit.gameObject.GetComponent<TakeItem>();
		takeItem.pickUpSound = pickUpSound;
		takeItem.AutoInteraction();
	}

	void OnTriggerEnter(Collider hit)
	{
		if(!hit.gameObject.CompareTag("AutoPickUp"))
			return;

		if(FightMode.instance.isActive || InteractionInfo.instance.currentInteraction != null)
			return;
			
		TakeItem takeItem = hit.gameObject.GetComponent<TakeItem>();
		takeItem.pickUpSound = pickUpSound;
		takeItem.AutoInteraction();
	}
}
