/*
 * One subquest row in the journal: assigning subquest sets its name and shows one of two icons,
 * doneIcon when the subquest is done and currentIcon otherwise. The assigned subquest must not be
 * null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SubquestMenuSlot : MonoBehaviour
{
    Subquest _subquest;

    public TextMeshProUGUI subquestName;
    public Image doneIcon;
    public Image currentIcon;
    public Subquest subquest
    {
        set { _subquest = value; SetName(); }
        get { return _subquest; }
    }

    void Start()
    {
        
    }

    void SetName()
    {
        subquestName.text = _subquest.GetName();
        if (subquest.isDone)
        {
            doneIcon.enabled = true;
            currentIcon.enabled = false;
        }
        else
        {
            doneIcon.enabled = false;
            currentIcon.enabled = true;
        }
    }
}
