/// <summary>
/// Two save-slot modes, Save and Load, valued zero and one.
/// </summary>
public enum SaveSlotType
{
    Save, 
    Load
}
