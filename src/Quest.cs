/*
 * Quest asset holding ordered subquests and a done flag; GetName returns the localized name by id,
 * falling back to questName when that is empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Quest", menuName = "Quest System/Quest")]
public class Quest : ScriptableObject
{
    public int id;
    public string questName;
    
    public Subquest[] subquests;

    public bool isDone;

    public string GetName()
    {
        string trans = LanguageManager.GetQuest(id);
        return string.IsNullOrEmpty(trans) ? questName : trans;
    }
}
