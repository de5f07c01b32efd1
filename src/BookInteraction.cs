/*
 * Turns a readable book into one skill point: interacting raises the chosen skill, posts a
 * localized notification with a matching book icon, plays a sound, records the book's position in
 * the save data and destroys the object. Load simply destroys the object, so a book restored
 * through the save system does not reappear.
 */
using UnityEngine;

public class BookInteraction : Interactable, ISave
{
    public SkillType skillType;
    public enum SkillType { Blacksmithing, Alchemy, Technology }
    //alchemy, tech, blacksmithing

    public override void Interaction()
    {
        base.Interaction();
        AddSkillPoint();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void AddSkillPoint()
    {
        Notification notification = Notification.instance;
        PlayerSkills playerSkills = PlayerSkills.instance;

        if (skillType == SkillType.Blacksmithing)
        {
            playerSkills.blacksmithing++;
            AddNotification("+1 " + LanguageManager.GetNotification("Blacksmithing", 17), notification.yellowBook);
        }
        else if (skillType == SkillType.Alchemy)
        {
            playerSkills.alchemy++;
            AddNotification("+1 " + LanguageManager.GetNotification("Alchemy", 18), notification.greenBook);
        }
        else if (skillType == SkillType.Technology)
        {
            playerSkills.technology++;
            AddNotification("+1 " + LanguageManager.GetNotification("Technology", 19), notification.redBook);
        }

        // Sound and Save run after the branch whatever skillType holds; Destroy is deferred to the
        // end of the frame, so Interaction still reaches EndInteraction on a live object.
        playerSkills.PlayNotificationSound();
        Save();
        Destroy(gameObject);
    }



    void AddNotification(string text, Texture texture)
    {
        Notification.instance.AddNotification(text, texture);
    }


    public void Save()
    {
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        Destroy(gameObject);
    }
}
