/*
 * NPC that plays one queued dialogue per talk. SetDialogue loads a dialogue by id and shows the
 * mark. Interaction hides the mark, turns the NPC toward the player over half a second and starts
 * the dialogue. EndInteraction then clears it, so later talks get "Not now..." until a new
 * dialogue is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpcInteraction : Interactable
{
    public GameObject mark;
    public Dialogue currentDialogue;
    void Start()
    {
    }

    public override void Interaction()
    {
        base.Interaction();
        if(currentDialogue == null)
        {
            string text = LanguageManager.GetNotification("Not now...", 39);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        mark.SetActive(false);
        StartCoroutine(LookAtPlayer(0.5f, PlayerController.instance.transform.position));
        DialogueManager.instance.StartDialogue(currentDialogue, interactableItem.GetName());
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        currentDialogue = null;
    }

    public void SetDialogue(int id)
    {
        currentDialogue = ReadDialogues.GetDialogue(id);
        mark.SetActive(true);
    }

    IEnumerator LookAtPlayer(float time, Vector3 playerPos)
    {
        float elapsedTime = 0f;

        Vector3 lookPos = (playerPos - transform.position).normalized;
        // Zeroing y keeps the turn to yaw only.
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);

        float endY = rotation.eulerAngles.y;
        float startY = transform.rotation.eulerAngles.y;

        while (elapsedTime < time)
        {
            // Eases yaw with SmoothStep. For time 0.5, at 0.25 seconds t is 0.5 and the yaw is
            // halfway.
            float tmpY = Mathf.SmoothStep(startY, endY, (elapsedTime / time));
            transform.eulerAngles = new Vector3(0f, tmpY, 0f);

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
