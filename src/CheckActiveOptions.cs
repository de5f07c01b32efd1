/*
 * Reports whether a special item may be used: false while any interaction, the player menu, pause,
 * dialogue or crafting mode is active, otherwise true.
 */
using UnityEngine;

public static class CheckActiveOptions {
    public static bool CanUseSpecialItem() {
        if(InteractionInfo.instance.currentInteraction != null) {
            return false;
        }

        if(PlayerMenu.instance.showing) {
            return false;
        }

        if(PauseMenu.instance.pause) {
            return false;
        }

        if(DialogueManager.instance.isTalking) {
            return false;
        }

        if(CraftingMode.instance.active) {
            return false;
        }

        return true;
    }
}
