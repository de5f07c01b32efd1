/*
 * Ends the prologue when used: it flags the player as dead, starts a fade, and after 2.5 seconds
 * loads the "EndProlog" scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndPrologInteraction : Interactable
{
    public override void Interaction()
    {
        base.Interaction();
        EndProlog();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void EndProlog()
    {
        PlayerStats.instance.isDead = true;
        StartCoroutine(ShowEndScreenCoroutine());
    }

    IEnumerator ShowEndScreenCoroutine()
    {
        FadeManager.instance.ShowFadeInEffect();
        // The coroutine runs on this component, so the wait continues after the EndInteraction
        // call that follows EndProlog.
        yield return new WaitForSeconds(2.5f);
        SceneManager.LoadSceneAsync("EndProlog").allowSceneActivation = true;
    }
}
