/// <summary>
/// A dialogue's lines in order, read from Resources/Dialogues/&lt;id&gt;.json. Not serializable, so an
/// NPC's field stays null until a dialogue is set.
/// </summary>
public class Dialogue
{
    public Sentence[] sentences;
}
