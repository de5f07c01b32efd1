/*
 * Interactable with no effect of its own: it runs the base interaction and ends it at once.
 */
using TMPro;
using UnityEngine;


public class SignInteraction : Interactable
{
    public override void Interaction()
    {
        base.Interaction();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }
}
