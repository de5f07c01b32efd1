using UnityEngine;

/// <summary>
/// Loads dialogues by id from Resources/Dialogues/&lt;id&gt;.json; an unknown id gives null.
/// </summary>
public static class ReadDialogues
{
    public static Dialogue GetDialogue(int id)
    {
        TextAsset asset = Resources.Load<TextAsset>("Dialogues/" + id);
        return asset == null ? null : JsonUtility.FromJson<Dialogue>(asset.text);
    }
}
