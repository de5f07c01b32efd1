/*
 * Quest step data asset whose GetName prefers the localized text for subquest_id and falls back to
 * the serialized subquestName when that lookup is empty.
 */
using UnityEngine;

public class Subquest : ScriptableObject
{
    [SerializeField] public int subquest_id;
    [SerializeField] public string subquestName;
    [SerializeField] public string[] showHelp;
    [SerializeField] public string[] events;
    public Marker targetMarker;

    public bool isDone;

    public string GetName()
    {
        string name = LanguageManager.GetSubuest(subquest_id);

        if (string.IsNullOrEmpty(name))
        {
            name = subquestName;
        }

        return name;
    }
}
