/*
 * Holds the two texts JournalMenu fills for one dialogue line: speaker and sentence.
 */
using UnityEngine;
using TMPro;

public class DialogueSlot : MonoBehaviour
{
    public TextMeshProUGUI topText;
    public TextMeshProUGUI bottomText;

}
