using UnityEngine;

/// <summary>
/// Name data of a world object the player can interact with (NPCs, props, pickups).
/// </summary>
[CreateAssetMenu(fileName = "New Interactable Item", menuName = "Interaction/InteractableItem")]
public class InteractableItem : ScriptableObject
{
	public int id;
	public string name;

	public string GetName()
	{
		string localizatedName = LanguageManager.GetInteractableItemName(id);

		if (string.IsNullOrEmpty(localizatedName))
		{
			localizatedName = name;
		}

		return localizatedName;
	}
}
