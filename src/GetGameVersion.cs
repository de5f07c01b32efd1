/*
 * Writes "ver. " followed by SaveData.version into the attached text on start.
 */
using UnityEngine;
using TMPro;

public class GetGameVersion : MonoBehaviour {
    TextMeshProUGUI versionText;

    void Start()
    {
        versionText = GetComponent<TextMeshProUGUI>();
        versionText.text = "ver. " + SaveData.version;
    }
}
