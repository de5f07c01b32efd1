/*
 * Flavour-only interactable that posts one notification, "Hmmm, <name>..." when sayName is set and
 * otherwise the localized "Nothing interesting..." text, then ends the interaction.
 */
using UnityEngine;

public class PointlessInteraction : Interactable
{
    public bool sayName = true;
    public override void Interaction()
    {
        base.Interaction();
        string text = null;
        if (sayName)
        {
            text = "Hmmm, " + interactableItem.GetName() + "...";
        }
        else
        {
            text = LanguageManager.GetNotification("Nothing interesting...", 38);
        }
        PlayerNotification.instance.AddMessageOnce(text);
        EndInteraction();
    }


    public override void EndInteraction()
    {
        base.EndInteraction();
    }

}
