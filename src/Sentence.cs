/// <summary>
/// One line of a dialogue, said by the player or by the NPC.
/// </summary>
[System.Serializable]
public class Sentence
{
    public bool playerTalk;
    public string sentence;
}
